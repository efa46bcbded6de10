/*
 * The client's ship-choice operation. It is 3 single bytes: the operation code, the player id and
 * ChoosedShipId. Unlike events, operations carry a one-byte code.
 */
using System.IO;

namespace Warship.Runtime.Operations
{
    public class ChoosedOperation : Operation
    {
        public ChoosedOperation() : base((byte) OperationType.Choosed) { }
        
        public byte ChoosedShipId;

        public override byte[] Serialize()
        {
            using (var ms = new MemoryStream())
            {
                var bw = new BinaryWriter(ms);
                
                bw.Write(EventCode);
                bw.Write(PlayerId);
                // The chosen ship id is a byte, so only ids from 0 to 255 can be sent.
                bw.Write(ChoosedShipId);
                
                bw.Flush();
                return ms.ToArray();
            }
        }

        public override void Deserialize(byte[] data)
        {
            using (var ms = new MemoryStream(data))
            {
                var br = new BinaryReader(ms);

                // Reads the fields back in write order and takes the operation code from the data.
                EventCode = br.ReadByte();
                PlayerId = br.ReadByte();
                ChoosedShipId = br.ReadByte();
            }
        }
    }
}
