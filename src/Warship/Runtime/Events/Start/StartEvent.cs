/*
 * Start event with the time left and a byte array, written as Int16 event code, Int32 LeftTime,
 * Int32 count and then the bytes.
 */
using System.IO;

namespace Warship.Runtime.Events.Start
{
    public class StartEvent : BattleEvent
    {
        public int LeftTime { get; set; }
        public byte[] Bots { get; set; }

        public StartEvent() : base(GameplayEvents.Start)
        {
        }

        public override byte[] Serialize()
        {
            using (var stream = new MemoryStream())
            {
                var writer = new BinaryWriter(stream);
                writer.Write((short) EventCode);
                writer.Write(LeftTime);
                // A null array is written as count 0.
                var bots = Bots ?? new byte[0];
                writer.Write(bots.Length);
                foreach (var b in bots)
                    writer.Write(b);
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
                var count = reader.ReadInt32();
                // A zero or negative count returns early and leaves Bots as it was, null on a new
                // instance.
                if (count <= 0)
                    return;
                // A count larger than the bytes left throws before the array is allocated.
                if (count > reader.BaseStream.Length - reader.BaseStream.Position)
                    throw new EndOfStreamException();
                Bots = new byte[count];
                for (var i = 0; i < count; i++)
                    Bots[i] = reader.ReadByte();
            }
        }
    }
}
