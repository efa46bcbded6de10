/*
 * Carries the player's battle token after entering. It is written as a code byte, a player byte
 * and a length-prefixed string.
 */
using System.IO;

namespace Warship.Runtime.Operations
{
    public class EnteredOperation : Operation
    {
        public EnteredOperation() : base((byte) OperationType.Entered) { }
        
        public string BattleToken { get; set; }

        public override byte[] Serialize()
        {
            using (var ms = new MemoryStream())
            {
                var bw = new BinaryWriter(ms);

                bw.Write(EventCode);
                bw.Write(PlayerId);
                // BinaryWriter stores the string's UTF-8 length as a 7-bit encoded prefix followed
                // by the bytes, so the token "abc" makes a 6-byte message. A null token makes
                // Write throw ArgumentNullException.
                bw.Write(BattleToken);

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
                // ReadString reads the length prefix first and then that many bytes, matching the
                // write above.
                BattleToken = br.ReadString();
            }
        }
    }
}
