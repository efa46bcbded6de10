/*
 * Gathering-phase event with the time left; Serialize writes a 2-byte event code and a 4-byte
 * LeftTime, 6 little-endian bytes from BinaryWriter, and Deserialize reads them back in the same
 * order, taking EventCode from the data.
 */
using System.IO;

namespace Warship.Runtime.Events.Start
{
    public class GatheringEvent : BattleEvent
    {
        public int LeftTime { get; set; }

        public GatheringEvent() : base(GameplayEvents.Gathering)
        {
        }

        public override byte[] Serialize()
        {
            using (var stream = new MemoryStream())
            {
                var writer = new BinaryWriter(stream);
                writer.Write((short) EventCode);
                writer.Write(LeftTime);
                writer.Flush();

                return stream.ToArray();
            }
        }

        public override void Deserialize(byte[] data)
        {
            using (var reader = new BinaryReader(new MemoryStream(data)))
            {
                EventCode = (GameplayEvents) reader.ReadInt16();
                LeftTime = reader.ReadInt32();
            }
        }
    }
}
