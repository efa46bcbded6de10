/*
 * Player entity for bots: shots and hits use the shared gun timing, but bomb shots are always
 * refused, so bots need no ammo count and never fire bombs.
 */
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Entity.Ship;

namespace Warship.Runtime.Entity
{
    public class BotEntity : PlayerEntity
    {
        public BotEntity(ShipEntity ship) : base(ship)
        {
        }

        public override bool CanHit(CannonballType cannonball, PartType part, int now)
        {
            return _guns.CheckHit(cannonball, part, now);
        }

        public override bool Shoot(Broadside broadside, CannonballType ammo, int now, int ttl)
        {
            if (ammo == CannonballType.Bomb)
                return false;
            return _guns.AddShoot(broadside, ammo, now, ttl);
        }
    }
}
