/*
 * Encodes a consume action as 4 bytes: a 2-byte event code, a 1-byte player id and a 1-byte
 * ConsumeType. Deserialize reads the same fields in the same order and overwrites every property
 * from the data.
 */
using System.IO;
using Warship.Runtime.Entity.Plain;

namespace Warship.Runtime.Events
{
    public class ConsumeEvent : BattleEvent
    {
        public ConsumeEvent() : base(GameplayEvents.ConsumeEvent)
        {
        }

        public ConsumeType ConsumeType { get; set; }

        public override byte[] Serialize()
        {
            using (var ms = new MemoryStream())
            {
                var bw = new BinaryWriter(ms);

                bw.Write((short) EventCode);
                bw.Write(PlayerId);

                bw.Write((byte) ConsumeType);

                // Flushes the writer so every written byte is in the MemoryStream before ToArray
                // copies it.
                bw.Flush();

                return ms.ToArray();
            }
        }

        public override void Deserialize(byte[] data)
        {
            using (var ms = new MemoryStream(data))
            {
                var br = new BinaryReader(ms);
                // The code is taken from the data as is and is not checked against ConsumeEvent.
                EventCode = (GameplayEvents) br.ReadInt16();
                PlayerId = br.ReadByte();
                // The value travels as a single byte, so only ConsumeType values from 0 to 255
                // survive the round trip.
                ConsumeType = (ConsumeType) br.ReadByte();
            }
        }
    }
}
