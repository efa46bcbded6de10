/*
 * Extension methods that write a ShipEntity's stats to a binary stream and read them back into an
 * existing ship in the same fixed field order. Deserialize reads Id, Health, Durability, TurnTime
 * and both ranges as 4-byte integers, and MaxSpeed, Damage and Reload as 8-byte doubles. The
 * property types must therefore match these, or the writes and reads fall out of step.
 */
using System.IO;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Entity.Ship;

namespace Warship.Runtime.Events
{
    public static class Serializer
    {
        /// <summary>
        /// If the property types match the reads, the record is 72 bytes: 4 each for Id, Health,
        /// Durability and TurnTime, 8 for MaxSpeed, and 24 for each of the Main and Support blocks.
        /// </summary>
        public static void Serialize(this ShipEntity ship, BinaryWriter bw)
        {
            bw.Write(ship.Id);
                    
            bw.Write(ship.Hull.Health);
            
            bw.Write(ship.Sail.Durability);
            bw.Write(ship.Sail.MaxSpeed);

            bw.Write(ship.Handweel.TurnTime);
                    
            bw.Write(ship.Main.Damage);
            bw.Write(ship.Main.Reload);
            bw.Write(ship.Main.EffectiveRange);
            bw.Write(ship.Main.MaxRange);
            
            bw.Write(ship.Support.Damage);
            bw.Write(ship.Support.Reload);
            bw.Write(ship.Support.EffectiveRange);
            bw.Write(ship.Support.MaxRange);
        }
        
        
        /// <summary>
        /// Only properties are assigned here, so Hull, Sail, Handweel, Main and Support must
        /// already be non-null on the ship passed in.
        /// </summary>
        public static void Deserialize(this ShipEntity ship, BinaryReader br)
        {
            ship.Id = br.ReadInt32();
            
            ship.Hull.Health = br.ReadInt32();
            
            ship.Sail.Durability = br.ReadInt32();
            ship.Sail.MaxSpeed = br.ReadDouble();
            
            ship.Handweel.TurnTime = br.ReadInt32();
            
            ship.Main.Damage = br.ReadDouble();
            ship.Main.Reload = br.ReadDouble();
            ship.Main.EffectiveRange = br.ReadInt32();
            ship.Main.MaxRange = br.ReadInt32();
            
            ship.Support.Damage = br.ReadDouble();
            ship.Support.Reload = br.ReadDouble();
            ship.Support.EffectiveRange = br.ReadInt32();
            ship.Support.MaxRange = br.ReadInt32();
        }
    }
}
