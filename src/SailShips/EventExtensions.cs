/*
 * Invokes an event handler only when it has subscribers, so raising an event with no listeners
 * does nothing instead of throwing a NullReferenceException.
 */
using System;

namespace SailShips
{
    public static class EventExtensions
    {
        public static void SafeRaise(this EventHandler handler, object sender, EventArgs args)
        {
            if (handler != null)
            {
                handler(sender, args);
            }
        }

        public static void SafeRaise<T>(this EventHandler<T> handler, object sender, T args)
        {
            if (handler != null)
            {
                handler(sender, args);
            }
        }
    }
}
