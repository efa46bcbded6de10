/*
 * Packs the ship-choice step into bytes: a two-byte event code, the player id (read back as one
 * byte), expected ship count, time left, then a one-byte ship count and the ship bytes.
 * Deserialize must read fields in exactly this order.
 */
using System.IO;

namespace Warship.Runtime.Events.Start
{
    /// <summary>
    /// Ship-choice phase: the ships a player may pick, how many ships the match expects and the
    /// time left to choose.
    /// </summary>
    public class ChoosedEvent : BattleEvent
    {
        public byte[] AvailibleShips { get; set; }
        public byte EstimatedShipCount { get; set; }
        public byte LeftTime { get; set; }

        public ChoosedEvent() : base(GameplayEvents.ChooseShip)
        {
        }

        public override byte[] Serialize()
        {
            using (var stream = new MemoryStream())
            {
                var writer = new BinaryWriter(stream);
                writer.Write((short) EventCode);
                writer.Write(PlayerId);
                writer.Write(EstimatedShipCount);
                writer.Write(LeftTime);
                // Null ships are written as count zero, so reading back gives an empty array, not
                // null.
                var ships = AvailibleShips ?? new byte[0];
                writer.Write((byte) ships.Length);
                writer.Write(ships);
                // Flush pushes anything the writer buffered into the stream before ToArray copies
                // it; with ships {3, 7} the tail is count 2, then bytes 3 and 7.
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
                EstimatedShipCount = reader.ReadByte();
                LeftTime = reader.ReadByte();
                var count = reader.ReadByte();
                AvailibleShips = reader.ReadBytes(count);
            }
        }
    }
}
