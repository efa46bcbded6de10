/*
 * Encodes a player's battle outcome as 12 bytes: a 2-byte code, a 1-byte player id, a 1-byte Win
 * flag, then Damage and Kills as 4-byte integers. Deserialize must read the fields in exactly this
 * order.
 */
using System.IO;

namespace Warship.Runtime.Events
{
    public class FinishEvent : BattleEvent
    {
        public FinishEvent() : base(GameplayEvents.FinishEvent)
        {
        }

        public bool Win { get; set; }
        
        public int Damage { get; set; }
        
        public int Kills { get; set; }

        public override byte[] Serialize()
        {
            using (var ms = new MemoryStream())
            {
                var bw = new BinaryWriter(ms);

                bw.Write((short) EventCode);
                bw.Write(PlayerId);
                // BinaryWriter stores a bool as one byte, written as 1 or 0, which ReadBoolean
                // turns back into true or false.
                bw.Write(Win);
                bw.Write(Damage);
                bw.Write(Kills);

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
                Win = br.ReadBoolean();
                // Reading the integers in the order Damage then Kills mirrors the writes, so
                // swapping them would silently exchange the two values.
                Damage = br.ReadInt32();
                Kills = br.ReadInt32();
            }
        }
    }
}
