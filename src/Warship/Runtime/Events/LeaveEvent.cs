/*
 * Encodes a player leaving as just the common header: a 2-byte event code followed by a 1-byte
 * player id, 3 bytes in all.
 */
using System.IO;

namespace Warship.Runtime.Events
{
    public class LeaveEvent : BattleEvent
    {
        public LeaveEvent() : base(GameplayEvents.LeaveEvent)
        {
        }

        public override byte[] Serialize()
        {
            using (var ms = new MemoryStream())
            {
                var bw = new BinaryWriter(ms);

                bw.Write((short) EventCode);
                bw.Write(PlayerId);

                // Flushes the writer so both header fields are in the stream before ToArray copies
                // it.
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
            }
        }
    }
}
