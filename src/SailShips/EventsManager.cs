/*
 * Keeps one multicast handler per EventLogic value and raises it on demand, so code can react to
 * game events without holding a reference to the raiser.
 */
using System;
using System.Collections.Generic;

namespace SailShips
{
    public class EventsManager
    {
        private readonly Dictionary<EventLogic, EventHandler> _handlers = new Dictionary<EventLogic, EventHandler>();

        public void Subscribe(EventLogic e, EventHandler handler)
        {
            EventHandler current;
            _handlers.TryGetValue(e, out current);
            // For a new event TryGetValue leaves current null, and null plus a handler gives that
            // handler, so the first subscription needs no special case.
            _handlers[e] = current + handler;
        }

        public void UnSubscribe(EventLogic e, EventHandler handler)
        {
            EventHandler current;
            if (_handlers.TryGetValue(e, out current))
            {
                // Removing the last handler stores null, which Raise then passes over through
                // SafeRaise.
                _handlers[e] = current - handler;
            }
        }

        public void Raise(EventLogic e)
        {
            EventHandler handler;
            if (_handlers.TryGetValue(e, out handler))
            {
                handler.SafeRaise(this, EventArgs.Empty);
            }
        }
    }
}
