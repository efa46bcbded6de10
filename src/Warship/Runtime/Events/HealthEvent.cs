/*
 * Encodes a health update for one part of a target ship as 9 bytes: a 2-byte code, a 1-byte sender
 * id, a 1-byte target id, a 4-byte Health and a 1-byte PartType. Deserialize reads them in the
 * same order.
 */
using System.IO;
using Warship.Runtime.Entity.Plain;

namespace Warship.Runtime.Events
{
    public class HealthEvent : BattleEvent
    {
        public HealthEvent() : base(GameplayEvents.HealthEvent)
        {
        }

        public byte TargetPlayerId { get; set; }

        public int Health { get; set; }

        public PartType Part { get; set; }

        public override byte[] Serialize()
        {
            using (var ms = new MemoryStream())
            {
                var bw = new BinaryWriter(ms);

                bw.Write((short) EventCode);
                bw.Write(PlayerId);

                bw.Write(TargetPlayerId);
                bw.Write(Health);
                // The part is narrowed to a byte, so PartType values above 255 would not survive
                // the round trip.
                bw.Write((byte) Part);

                bw.Flush();

                return ms.ToArray();
            }
        }

        public override void Deserialize(byte[] param)
        {
            using (var ms = new MemoryStream(param))
            {
                var br = new BinaryReader(ms);
                EventCode = (GameplayEvents) br.ReadInt16();
                PlayerId = br.ReadByte();
                TargetPlayerId = br.ReadByte();
                Health = br.ReadInt32();
                // The byte is cast back to PartType without checking whether it is a defined
                // member.
                Part = (PartType) br.ReadByte();
            }
        }
    }
}
