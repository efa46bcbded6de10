/*
 * Event arguments that carry one value of any type, set once at construction.
 */
using System;

namespace SailShips
{
    public class EventArgsGeneric<T> : EventArgs
    {
        public T Object1 { get; private set; }

        public EventArgsGeneric(T object1)
        {
            Object1 = object1;
        }
    }
}
