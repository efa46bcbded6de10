/*
 * Player entity with limited resources: it adds a bomb ammo count to the shared gun logic and
 * applies plank, sailcloth and speed buff consumables. Plank and sailcloth each have their own
 * cooldown tick, compared with the world tick, and start a gradual repair of the hull or sail.
 */
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.State.Resources;

namespace Warship.Runtime.Entity
{
    public class ActorEntity : PlayerEntity
    {
        /// <summary>
        /// World tick before which another plank or sailcloth use is refused; it starts at 0, so
        /// the first use is allowed because ticks are never negative.
        /// </summary>
        private int _lastPlankConsume;
        private int _lastSailConsume;
        public Ammo Ammo { get; private set; }
        public Consumables Consumables { get; private set; }
        public Buffs Buffs { get; private set; }

        public ActorEntity(Ship.ShipEntity ship, Ammo ammo, Consumables consumables, Buffs buffs) : base(ship)
        {
            Ammo = ammo;
            Consumables = consumables;
            Buffs = buffs;
        }

        public override bool Shoot(Broadside broadside, CannonballType ammo, int now, int ttl)
        {
            if (ammo == CannonballType.Bomb)
            {
                // The bomb is only spent after AddShoot accepts the shot, so a shot blocked by
                // reload keeps its bomb.
                if (Ammo.Bomb <= 0 || !_guns.AddShoot(broadside, ammo, now, ttl))
                    return false;
                Ammo.Bomb--;
                return true;
            }
            return _guns.AddShoot(broadside, ammo, now, ttl);
        }

        public override bool CanHit(CannonballType cannonball, PartType part, int now)
        {
            return _guns.CheckHit(cannonball, part, now);
        }

        public override bool ApplyConsume(WorldEntity world, ConsumeType type)
        {
            if (!IsAlive)
                return false;

            var now = world.Now;
            // Consumable settings are looked up by the enum's numeric value, so the list order
            // must follow ConsumeType.
            var data = world.Consumables[(byte) type];
            switch (type)
            {
                case ConsumeType.Plank:
                    if (_lastPlankConsume > now)
                        return false;
                    if (Consumables.Plank <= 0)
                        return false;
                    Consumables.Plank--;
                    // The cooldown covers repair time plus reload in ms: Duration 5 and Reload 10
                    // at tick 1000 block reuse until tick 16000.
                    _lastPlankConsume = now + (data.Duration + data.Reload)*1000;
                    Ship.Hull.Restore(data.Amount, now, data.Duration*1000);
                    break;
                case ConsumeType.Sailcloth:
                    if (_lastSailConsume > now)
                        return false;
                    if (Consumables.Sailcloth <= 0)
                        return false;
                    Consumables.Sailcloth--;
                    _lastSailConsume = now + (data.Duration + data.Reload)*1000;
                    Ship.Sail.Restore(data.Amount, now, data.Duration*1000);
                    break;
                // A speed buff only spends a charge here, without any cooldown.
                case ConsumeType.SpeedBuff:
                    if (Consumables.SpeedBuff <= 0)
                        return false;
                    Consumables.SpeedBuff--;
                    break;
            }

            return true;
        }
    }
}
