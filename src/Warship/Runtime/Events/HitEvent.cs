/*
 * Encodes a cannonball hit as 8 bytes: a 2-byte code, a 1-byte shooter id, a 1-byte target id, a
 * 2-byte ShotDistance, a 1-byte PartType and a 1-byte CannonballType. Deserialize reads them back
 * in the same order.
 */
using System.IO;
using Warship.Runtime.Entity.Plain;

namespace Warship.Runtime.Events
{
    public class HitEvent : BattleEvent
    {
        public HitEvent() : base(GameplayEvents.HitEvent)
        {
        }

        public byte TargetPlayerId { get; set; }

        public short ShotDistance { get; set; }

        public PartType Part { get; set; }

        public CannonballType AmmoType { get; set; }

        public override byte[] Serialize()
        {
            using (var ms = new MemoryStream())
            {
                var bw = new BinaryWriter(ms);

                bw.Write((short) EventCode);
                bw.Write(PlayerId);

                bw.Write(TargetPlayerId);
                // ShotDistance is a 16-bit value, so only distances from -32768 to 32767 fit.
                // CannonballHelper.GetDistanceRatio takes the same short type.
                bw.Write(ShotDistance);
                bw.Write((byte) Part);
                bw.Write((byte) AmmoType);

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
                ShotDistance = br.ReadInt16();
                Part = (PartType) br.ReadByte();
                // The ammo byte is cast back to CannonballType without validation. A value no
                // helper switch handles gives ratio 0, speed 0 or a null ratio array in
                // CannonballHelper.
                AmmoType = (CannonballType) br.ReadByte();
            }
        }
    }
}
