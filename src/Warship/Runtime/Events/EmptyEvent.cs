/*
 * An event that carries only a code. Calling Serialize or Deserialize on it throws
 * NotSupportedException, so it cannot be turned into bytes or read from them.
 */
using System;

namespace Warship.Runtime.Events
{
    public class EmptyEvent : BattleEvent
    {
        public EmptyEvent(short eventType) : base((GameplayEvents)eventType)
        {
        }

        public override byte[] Serialize()
        {
            throw new NotSupportedException();
        }

        public override void Deserialize(byte[] data)
        {
            throw new NotSupportedException();
        }
    }
}
