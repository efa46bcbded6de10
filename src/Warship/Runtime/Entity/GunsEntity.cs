/*
 * Decides whether a shot may be fired and whether a later hit report is backed by one. Main guns
 * go through the per-cannon reload in BroadsidesEntity, support fire through one shared timer, and
 * every accepted shot queues its expiry tick by ammo type for CheckHit to use up.
 */
using System;
using System.Collections.Generic;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Entity.Ship;

namespace Warship.Runtime.Entity
{
    public class GunsEntity
    {
        private readonly ShipEntity _ship;
        private readonly BroadsidesEntity _broadsides;
        private readonly Dictionary<CannonballType, Queue<int>> _shoots;
        private int _supportActivate;

        public GunsEntity(ShipEntity ship)
        {
            _ship = ship;
            // Reload in seconds becomes whole ms, so 2.5 gives 2500.
            _broadsides = new BroadsidesEntity((int) Math.Floor(_ship.Main.Reload*1000), _ship.FiringSectors);
            _shoots = new Dictionary<CannonballType, Queue<int>>()
            {
                {CannonballType.Bomb, new Queue<int>()},
                {CannonballType.Normal, new Queue<int>()},
                {CannonballType.Chain, new Queue<int>()},
                {CannonballType.Support, new Queue<int>()}
            };
        }

        public bool AddShoot(Broadside broadside, CannonballType ammo, int now, int ttl)
        {
            if (ammo == CannonballType.Support)
            {
                if (_supportActivate > now)
                    return false;
                // Support fire ignores the broadside and its cannon slots and uses its own reload.
                _supportActivate = (int) (now + _ship.Support.Reload*1000);
            }
            else
            {
                if (!_broadsides.Shoot(broadside, now))
                    return false;
            }
            _shoots[ammo].Enqueue(ttl);
            return true;
        }

        public bool CheckHit(CannonballType cannonball, PartType part, int now)
        {
            var ammo = _shoots[cannonball];
            while (ammo.Count > 0)
            {
                // Expired shots are discarded on the way; the first unexpired one is removed and
                // confirms the hit, whatever part was hit.
                if (ammo.Dequeue() > now)
                    return true;
            }
            return false;
        }
    }
}
