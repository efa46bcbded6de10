/*
 * Encodes the destruction of a target as 4 bytes: a 2-byte event code, the sender's 1-byte player
 * id and the 1-byte TargetPlayerId. Deserialize reads the fields back in the same order.
 */
using System.IO;

namespace Warship.Runtime.Events
{
    public class DestroyEvent : BattleEvent
    {
        public DestroyEvent() : base(GameplayEvents.DestroyEvent)
        {
        }

        public byte TargetPlayerId { get; set; }

        public override byte[] Serialize()
        {
            using (var ms = new MemoryStream())
            {
                var bw = new BinaryWriter(ms);

                bw.Write((short) EventCode);
                bw.Write(PlayerId);

                // The target is written right after the sender, so both ids must stay single bytes
                // for the reader's offsets to match.
                bw.Write(TargetPlayerId);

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

                TargetPlayerId = br.ReadByte();
            }
        }
    }
}
