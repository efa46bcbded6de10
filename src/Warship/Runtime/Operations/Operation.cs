/*
 * Base class for client operations. It holds a one-byte operation code and a player id, and
 * subclasses define the byte layout.
 */
using Warship.Runtime.Events;

namespace Warship.Runtime.Operations
{
    public abstract class Operation : IBattleEvent
    {
        public abstract byte[] Serialize();

        public abstract void Deserialize(byte[] data);

        public byte EventCode { get; protected set; }

        public byte PlayerId { get; set; }

        protected Operation(byte evCode)
        {
            EventCode = evCode;
        }
    }
}
