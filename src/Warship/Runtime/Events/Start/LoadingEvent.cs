/*
 * Loading event carrying the time left and a list of ship ids. The layout is event code as Int16,
 * PlayerId, LeftTime as Int32, a ship count as Int16 and one Int16 per ship, read back in the same
 * order.
 */
using System.IO;

namespace Warship.Runtime.Events.Start
{
    public class LoadingEvent : BattleEvent
    {
        public int[] Ships { get; set; }
        public int LeftTime { get; set; }

        public LoadingEvent() : base(GameplayEvents.Loading)
        {
        }

        public override byte[] Serialize()
        {
            using (var stream = new MemoryStream())
            {
                var writer = new BinaryWriter(stream);
                writer.Write((short) EventCode);
                writer.Write(PlayerId);
                writer.Write(LeftTime);
                // Count and ids are narrowed to Int16, so values outside the short range come back
                // changed; a null Ships throws here.
                writer.Write((short) Ships.Length);
                foreach (var shipId in Ships)
                    writer.Write((short) shipId);
                writer.Flush();

                return stream.ToArray();
            }
        }

        public override void Deserialize(byte[] data)
        {
            using (var reader = new BinaryReader(new MemoryStream(data)))
            {
                EventCode = (GameplayEvents) reader.ReadInt16();
                PlayerId = reader.ReadByte();
                LeftTime = reader.ReadInt32();
                var count = reader.ReadInt16();
                Ships = new int[count];
                for (var i = 0; i < count; i++)
                    Ships[i] = reader.ReadInt16();
            }
        }
    }
}
