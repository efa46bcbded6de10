/*
 * Builds battle events from byte payloads: event types are registered against a short id, and
 * Build reads that id from the first two bytes and fills a fresh instance of the matching type
 * from the whole payload.
 */
using System;
using System.Collections.Generic;
using Warship.Runtime.Events;

namespace Warship.Runtime.Controllers
{
    public class EventFactory
    {
        private readonly Dictionary<short, Type> _eventTypes = new Dictionary<short, Type>();

        public void Register<T>(short eventId) where T : BattleEvent, new()
        {
            // Dictionary.Add throws if the id is already registered.
            _eventTypes.Add(eventId, typeof(T));
        }

        public static T Create<T>(object content) where T : IBattleEvent, new()
        {
            var data = content as byte[];
            var e = new T();
            e.Deserialize(data);
            return e;
        }

        public BattleEvent Build(short eventId, byte[] data)
        {
            Type type;
            // Unknown ids give an EmptyEvent carrying the id instead of failing.
            if (!_eventTypes.TryGetValue(eventId, out type))
                return new EmptyEvent(eventId);
            var evt = Activator.CreateInstance(type) as BattleEvent;
            evt.Deserialize(data);
            return evt;
        }

        public BattleEvent Build(byte[] data)
        {
            if (data == null)
                return null;

            // A payload shorter than two bytes throws IndexOutOfRangeException here.
            var container = new byte[] { data[0], data[1] };
            var eventId = BitConverter.ToInt16(container, 0);

            return Build(eventId, data);
        }
    }
}
