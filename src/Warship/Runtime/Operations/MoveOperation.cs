/*
 * Sends a move target as a code byte, a player byte and Position's X and Y. The reader takes X and
 * Y as 16-bit integers, so the message is 6 bytes when both coordinates are shorts.
 */
using System.IO;
using Warship.Runtime.Entity.Plain;

namespace Warship.Runtime.Operations
{
    public class MoveOperation : Operation
    {
        public MoveOperation() : base((byte) OperationType.Move) { }

        public Position Position { get; set; }

        public override byte[] Serialize()
        {
            using (var ms = new MemoryStream())
            {
                var bw = new BinaryWriter(ms);

                bw.Write(EventCode);
                bw.Write(PlayerId);
                // Which Write overload runs depends on the declared type of X and Y, and it must
                // produce 16-bit values for ReadInt16 to line up.
                bw.Write(Position.X);
                bw.Write(Position.Y);

                bw.Flush();

                return ms.ToArray();
            }
        }

        public override void Deserialize(byte[] data)
        {
            using (var ms = new MemoryStream(data))
            {
                var br = new BinaryReader(ms);
                EventCode = br.ReadByte();
                PlayerId = br.ReadByte();
                // X is read before Y because object initializers run in order, matching the write
                // order.
                Position = new Position
                {
                    X = br.ReadInt16(),
                    Y = br.ReadInt16()
                };
            }
        }
    }
}
