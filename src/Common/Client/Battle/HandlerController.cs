/*
 * Decodes raw battle event bytes and routes each event to a handler keyed by its event code.
 * Register pairs the factory registration of an event type with its handler under the same code,
 * so the factory can build the type and ExecuteEvent can find the handler. The constructor
 * registers lobby and in-battle notifications that forward their fields to the dispatcher. Stats
 * events also update the matching world player's statistics.
 */
using System;
using System.Collections.Generic;
using Warship.Runtime;
using Warship.Runtime.Controllers;
using Warship.Runtime.Entity;
using Warship.Runtime.Events;
using Warship.Runtime.Events.Start;

namespace Common.Client.Battle
{
    public class HandlerController
    {
        public readonly IClientEventDispatcher Dispatcher;

        private readonly WorldEntity _world;
        /// <summary>
        /// Keyed by the event code cast to short. Dictionary.Add throws on a second registration of
        /// the same code.
        /// </summary>
        private readonly Dictionary<short, Action<BattleEvent>> _handlers;
        private readonly EventFactory _eventFactory;

        public HandlerController(WorldEntity world, IClientEventDispatcher dispatcher)
        {
            _world = world;
            Dispatcher = dispatcher;
            _eventFactory = new EventFactory();
            _handlers = new Dictionary<short, Action<BattleEvent>>();
            Register<GatheringEvent>(GameplayEvents.Gathering, OnGathering);
            Register<LoadingEvent>(GameplayEvents.Loading, OnLoading);
            Register<ChoosedEvent>(GameplayEvents.ChooseShip, OnChooseShip);
            Register<HealthEvent>(GameplayEvents.HealthEvent, OnHealth);
            Register<StatsEvent>(GameplayEvents.StatsEvent, OnStats);
            Register<DestroyEvent>(GameplayEvents.DestroyEvent, OnDestroy);
            Register<OnConsumeEvent>(GameplayEvents.OnConsumeEvent, OnRestore);
            Register<LeaveEvent>(GameplayEvents.LeaveEvent, OnLeave);
        }

        private void OnLeave(BattleEvent obj)
        {
            var leave = (LeaveEvent) obj;
            Dispatcher.Leave(leave.PlayerId);
        }

        private void OnDestroy(BattleEvent data)
        {
            var destroy = (DestroyEvent)data;
            Dispatcher.Destroy(destroy.PlayerId, destroy.TargetPlayerId);
        }

        private void OnLoading(BattleEvent data)
        {
            var load = (LoadingEvent)data;
            Dispatcher.Loading(load.Ships, load.LeftTime);
        }

        private void OnChooseShip(BattleEvent data)
        {
            var chose = (ChoosedEvent)data;
            Dispatcher.ChooseShip(chose.AvailibleShips, chose.EstimatedShipCount, chose.LeftTime);
        }

        private void OnGathering(BattleEvent data)
        {
            var gathering = (GatheringEvent)data;
            Dispatcher.Gathering(gathering.PlayerId, gathering.LeftTime);
        }

        private void OnRestore(BattleEvent data)
        {
            var restore = (OnConsumeEvent)data;
            Dispatcher.OnConsume(restore.PlayerId, restore.StartTime, restore.ConsumeType);
        }

        private void OnStats(BattleEvent data)
        {
            var stats = (StatsEvent)data;
            // Statistics are written only when the player exists in the world. The dispatcher is
            // notified either way.
            var player = _world.GetPlayer(stats.PlayerId);
            if (player != null)
            {
                player.Statistics.Damage = stats.Damage;
                player.Statistics.Kills = stats.Kills;
            }
            Dispatcher.Stats(stats.PlayerId, stats.Damage, stats.Kills);
        }

        private void OnHealth(BattleEvent data)
        {
            var @event = (HealthEvent)data;
            Dispatcher.Health(@event.PlayerId, @event.TargetPlayerId, @event.Part, @event.Health);
        }

        public BattleEvent ExecuteEvent(byte[] data)
        {
            var @event = _eventFactory.Build(data);
            // The factory builds the typed event from the bytes. A code with no handler throws,
            // and a handled event is returned so the caller can inspect it.
            if (_handlers.TryGetValue((short) @event.EventCode, out var action))
            {
                action(@event);
            }
            else
            {
                throw new Exception("Unhandled event: " + @event.EventCode);
            }
            return @event;
        }

        public void Register<T>(GameplayEvents code, Action<BattleEvent> handler) where T : BattleEvent, new()
        {
            // The factory and the handler table use the same short code, which is what lets
            // ExecuteEvent find the handler for a built event.
            _eventFactory.Register<T>((short) code);
            _handlers.Add((short) code, handler);
        }
    }
}
