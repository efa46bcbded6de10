/*
 * Encodes a player's running totals as 11 bytes: a 2-byte code, a 1-byte player id, then Damage
 * and Kills as 4-byte integers.
 */
using System.IO;

namespace Warship.Runtime.Events
{
    public class StatsEvent : BattleEvent
    {
        /// <summary>
        /// StatsEvent has no entry in ReliabilitySettings, so GetReliableSettings returns false for
        /// it, unlike the other events in this folder.
        /// </summary>
        public StatsEvent() : base(GameplayEvents.StatsEvent)
        {
        }

        public int Damage { get; set; }

        public int Kills { get; set; }
        
        public override byte[] Serialize()
        {
            using (var ms = new MemoryStream())
            {
                var bw = new BinaryWriter(ms);

                bw.Write((short) EventCode);
                bw.Write(PlayerId);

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

                Damage = br.ReadInt32();
                // Kills is read after Damage to mirror the order of the writes.
                Kills = br.ReadInt32();
            }
        }
    }
}
