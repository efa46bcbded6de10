/*
 * Encodes a broadside shot as 5 bytes: a 2-byte code, a 1-byte player id, the 1-byte Broadside and
 * the 1-byte CannonballType. Deserialize restores them in the same order.
 */
using System.IO;
using Warship.Runtime.Entity.Plain;

namespace Warship.Runtime.Events
{
    public class ShootEvent : BattleEvent
    {
        public ShootEvent() : base(GameplayEvents.ShootEvent)
        {
        }

        public Broadside Broadside { get; set; }
        
        public CannonballType AmmoType { get; set; }

        public override byte[] Serialize()
        {
            using (var ms = new MemoryStream())
            {
                var bw = new BinaryWriter(ms);

                bw.Write((short) EventCode);
                bw.Write(PlayerId);
                // Both enums are narrowed to a byte each, so only values from 0 to 255 are kept.
                bw.Write((byte)Broadside);
                bw.Write((byte)AmmoType);

                bw.Flush();

                return ms.ToArray();
            }
        }

        public override void Deserialize(byte[] data)
        {
            using (var ms = new MemoryStream(data))
            {
                var br = new BinaryReader(ms);
                EventCode = (GameplayEvents) br.ReadInt16();
                PlayerId = br.ReadByte();
                
                Broadside = (Broadside) br.ReadByte();
                // The ammo type is read last because the writer emits it last.
                AmmoType = (CannonballType) br.ReadByte();
            }
        }
    }
}
