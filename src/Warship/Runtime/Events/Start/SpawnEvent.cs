/*
 * Spawn event for one player with team, slot index, start position and full ship data. The fixed
 * header is event code, PlayerId, one byte each for Team and Index, then X and Y as Int16;
 * Serializer appends the ship after it and reads it back into a new ShipEntity.
 */
using System.IO;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Entity.Ship;

namespace Warship.Runtime.Events.Start
{
    public class SpawnEvent : BattleEvent
    {
        public int Index { get; set; }
        public Position Position { get; set; }
        public ShipEntity Data { get; set; }
        public Team Team { get; set; }

        public SpawnEvent() : base(GameplayEvents.Spawn)
        {
        }

        public override byte[] Serialize()
        {
            using (var stream = new MemoryStream())
            {
                var writer = new BinaryWriter(stream);
                writer.Write((short) EventCode);
                writer.Write(PlayerId);
                writer.Write((byte) Team);
                // Index is cast to byte, so values above 255 wrap.
                writer.Write((byte) Index);
                writer.Write(Position.X);
                writer.Write(Position.Y);
                Serializer.Serialize(Data, writer);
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
                Team = (Team) reader.ReadByte();
                Index = reader.ReadByte();
                // Object initializer members run in written order, so X is read before Y, matching
                // Serialize.
                Position = new Position
                {
                    X = reader.ReadInt16(),
                    Y = reader.ReadInt16()
                };
                Data = new ShipEntity();
                Serializer.Deserialize(Data, reader);
            }
        }
    }
}
