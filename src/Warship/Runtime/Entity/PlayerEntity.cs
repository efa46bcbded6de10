/*
 * Base player state and the world that holds players. PlayerEntity computes outgoing damage,
 * applies incoming damage to hull or sail and offers shot, consumable and hit checks as virtuals
 * for subclasses. WorldEntity keeps players by id next to the map and supplies the shared tick,
 * cannonball tables and consumable list those checks use.
 */
using System;
using System.Collections.Generic;
using Warship.Runtime.Data;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Entity.Ship;
using Warship.Runtime.IO;

namespace Warship.Runtime.Entity
{
    public class PlayerEntity
    {
        protected readonly GunsEntity _guns;
        public ShipEntity Ship { get; private set; }
        public BattleStatistics Statistics { get; set; }
        public int Index { get; set; }
        public Team Team { get; set; }
        public bool IsAlive { get; set; }

        public PlayerEntity(ShipEntity ship)
        {
            Ship = ship;
            IsAlive = true;
            Statistics = new BattleStatistics();
            _guns = new GunsEntity(ship);
        }

        public int GetDamage(CannonballType ammo, double cannonballRatio)
        {
            var d = ammo == CannonballType.Support ? Ship.Support.Damage : Ship.Main.Damage;
            // Support fire uses the support damage and all other ammo the main damage: 20 × 0.75
            // gives floor(15) = 15, added to the shooter's damage total.
            var dmg = (int)Math.Floor(d * cannonballRatio);

            // Zero or negative damage returns 0 and is not counted.
            if (dmg <= 0)
                return 0;

            Statistics.Damage += dmg;
            return dmg;
        }

        /// <summary>
        /// Only a hull hit can change IsAlive; the return value is the alive state after the hit.
        /// </summary>
        public bool TakeDamage(PartType part, Harm harm)
        {
            if (part == PartType.Hull)
                IsAlive = Ship.Hull.TakeDamage(harm);
            else
                Ship.Sail.TakeDamage(harm);
            return IsAlive;
        }

        public virtual bool Shoot(Broadside broadside, CannonballType ammo, int now, int ttl)
        {
            return false;
        }

        public virtual bool ApplyConsume(WorldEntity world, ConsumeType type)
        {
            return false;
        }

        /// <summary>
        /// The base type accepts every hit without a matching shot.
        /// </summary>
        public virtual bool CanHit(CannonballType cannonball, PartType part, int now)
        {
            return true;
        }
    }

    public class WorldEntity
    {
        public MapEntity Map { get; private set; }
        private readonly Dictionary<int, PlayerEntity> _players;

        public CannonballTypes Cannonballs { get; private set; }
        public List<ConsumableResource> Consumables { get; private set; }
        /// <summary>
        /// TickCount with the sign bit cleared, so ticks stay non-negative and wrap back to 0 after
        /// int.MaxValue ms.
        /// </summary>
        public int Now { get { return Environment.TickCount & int.MaxValue; } }

        public WorldEntity(List<ConsumableResource> consumables, CannonballTypes cannonballs)
        {
            Consumables = consumables;
            Cannonballs = cannonballs;
            Map = new MapEntity();

            _players = new Dictionary<int, PlayerEntity>();
        }
        
        public void AddPlayer(int playerId, PlayerEntity player, Position pos)
        {
            // An existing id is replaced, and the map position is set in either case.
            if (_players.ContainsKey(playerId))
            {
                _players[playerId] = player;
            }
            else
            {
                _players.Add(playerId, player);
            }
            Map.AddPlayer(playerId, pos);
        }

        public void RemovePlayer(int playerId)
        {
            _players.Remove(playerId);
            Map.RemovePlayer(playerId);
        }

        public PlayerEntity GetPlayer(int playerId)
        {
            if (!_players.ContainsKey(playerId))
                return null;
            
            return _players[playerId];
        }

        public ushort GetMaxSpeed(int playerId)
        {
            // Throws KeyNotFoundException for an unknown id, unlike GetPlayer; the sail-based
            // speed is truncated to a whole ushort.
            return _players[playerId].Ship.GetMaxSpeed(Now);
        }
    }
}
