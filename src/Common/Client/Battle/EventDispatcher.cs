/*
 * Bridges the battle runtime and the client. Outgoing actions such as shoot, consume and hit are
 * wrapped as battle events and passed to the send callback given at construction. Incoming
 * notifications such as spawn, health, stats and finish are raised as C# events for UI code to
 * subscribe to.
 */
using System;
using Warship.Runtime;
using Warship.Runtime.Controllers;
using Warship.Runtime.Entity;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Events;

namespace Common.Client.Battle
{
    public class EventDispatcher : IClientEventDispatcher
    {
        /// <summary>
        /// Every event starts with a no-op handler, so the methods below can raise it without
        /// checking for subscribers.
        /// </summary>
        public event Action<byte, PlayerEntity, int, Position> OnSpawnPlayer = (id, player, idx, pos) => { };
        public event Action<int> OnGatheing = a => { };
        public event Action<int[], int> OnLoading = (a, b) => { };
        public event Action<byte[], byte, byte> OnChoose = (a, b, c) => { };
        public event Action<int, byte[]> OnStart = (a, b) => { };
        public event Action<int, bool> OnFinish = (id, win) => { };
        public event Action<byte, byte, PartType, int> OnHealth = (id, target, part, health) => { };
        public event Action<byte, int, int> OnStats = (id, damage, kills) => { };
        public event Action<byte, byte> OnDestroy = (myId, otherId) => { };
        public event Action<byte> OnLeave = myId => { };
        public event Action<byte, int, ConsumeType> OnConsumed = (playerId, startTime, consume) => { };

        /// <summary>
        /// Receives the operation code and event for every outgoing message. All sending in this
        /// class goes through it.
        /// </summary>
        private readonly Action<byte, IBattleEvent> _onSendEvent;

        public EventDispatcher(Action<byte, IBattleEvent> onSendEvent)
        {
            _onSendEvent = onSendEvent;
        }

        /// <summary>
        /// Passes any operation code through unchanged. Both SendEvent overloads instead always use
        /// the gameplay Event code.
        /// </summary>
        public void SendOperation(byte opCode, IBattleEvent ev)
        {
            _onSendEvent(opCode, ev);
        }

        public void SendEvent(int reciever, IBattleEvent ev)
        {
            _onSendEvent((byte) GameplayOperations.Event, ev);
        }

        public void SendEvent(IBattleEvent ev)
        {
            _onSendEvent((byte) GameplayOperations.Event, ev);
        }

        public void Gathering(int playerId, int leftTime)
        {
            OnGatheing(leftTime);
        }

        public void Loading(int[] ships, int leftTime)
        {
            OnLoading(ships, leftTime);
        }

        public void ChooseShip(byte[] ships, byte estimatedShipsCount, byte leftTime)
        {
            OnChoose(ships, estimatedShipsCount, leftTime);
        }

        public void Spawn(byte playerId, PlayerEntity player, int spawnIdx, Position pos)
        {
            OnSpawnPlayer(playerId, player, spawnIdx, pos);
        }

        public void Finish(int playerId, bool win)
        {
            OnFinish(playerId, win);
        }

        public void Start(int leftTime, byte[] bots)
        {
            OnStart(leftTime, bots);
        }

        public void Shoot(byte playerId, Broadside broadside, CannonballType ammo)
        {
            // Only the shooter, broadside and ammo type are sent. Hits are reported separately
            // through Hit.
            SendEvent(new ShootEvent
            {
                PlayerId = playerId,
                Broadside = broadside,
                AmmoType = ammo
            });
        }

        public void Consume(byte playerId, ConsumeType consume)
        {
            SendEvent(new ConsumeEvent
            {
                PlayerId = playerId,
                ConsumeType = consume
            });
        }

        /// <summary>
        /// Inbound counterpart of Consume. It raises OnConsumed with the consume type and the start
        /// time from the server.
        /// </summary>
        public void OnConsume(byte playerId, int startTime, ConsumeType consume)
        {
            OnConsumed(playerId, startTime, consume);
        }

        public void Hit(byte playerId, byte targetPlayerId, PartType part, short distance, CannonballType ammo)
        {
            // Uses the overload that takes a receiver, but it is sent under the same Event code as
            // the others.
            SendEvent(playerId, new HitEvent
            {
                PlayerId = playerId,
                TargetPlayerId = targetPlayerId,
                Part = part,
                ShotDistance = distance,
                AmmoType = ammo
            });
        }

        /// <summary>
        /// Health, Destroy, Stats and Leave only raise local events. Nothing is sent to the server.
        /// </summary>
        public void Health(byte playerId, byte targetId, PartType part, int health)
        {
            OnHealth(playerId, targetId, part, health);
        }

        public void Destroy(byte playerId, byte targetPlayerId)
        {
            OnDestroy(playerId, targetPlayerId);
        }

        public void Stats(byte playerId, int damage, int kills)
        {
            OnStats(playerId, damage, kills);
        }

        public void Leave(byte playerId)
        {
            OnLeave(playerId);
        }
    }
}
