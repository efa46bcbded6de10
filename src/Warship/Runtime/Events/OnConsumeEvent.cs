/*
 * Encodes the start of a consumable's effect as 8 bytes: a 2-byte code, a 1-byte player id,
 * StartTime as a 4-byte integer and a 1-byte ConsumeType. Its event code differs from
 * ConsumeEvent, but its ConsumeType byte is read the same way.
 */
using System.IO;
using Warship.Runtime.Entity.Plain;

namespace Warship.Runtime.Events
{
    public class OnConsumeEvent : BattleEvent
    {
        public OnConsumeEvent() : base(GameplayEvents.OnConsumeEvent)
        {
        }

        public int StartTime { get; set; }

        public ConsumeType ConsumeType { get; set; }


        public override byte[] Serialize()
        {
            using (var ms = new MemoryStream())
            {
                var bw = new BinaryWriter(ms);

                bw.Write((short) EventCode);
                bw.Write(PlayerId);

                // StartTime is written before the type, so the reader must take the 4-byte integer
                // first and then the single byte.
                bw.Write(StartTime);
                bw.Write((byte) ConsumeType);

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

                StartTime = br.ReadInt32();
                // The byte is cast back to ConsumeType without a range check.
                ConsumeType = (ConsumeType) br.ReadByte();
            }
        }
    }
}
