/*
 * Signals that a player is ready with only the header: a code byte and a player byte, 2 bytes in
 * all.
 */
using System.IO;

namespace Warship.Runtime.Operations
{
    public class ReadyOperation : Operation
    {
        public ReadyOperation() : base((byte) OperationType.Ready) { }

        public override byte[] Serialize()
        {
            using (var ms = new MemoryStream())
            {
                var bw = new BinaryWriter(ms);

                bw.Write(EventCode);
                bw.Write(PlayerId);

                // Flushes so both header bytes are in the stream before ToArray copies it.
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
            }
        }
    }
}
