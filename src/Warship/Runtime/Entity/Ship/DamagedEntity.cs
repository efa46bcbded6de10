/*
 * Shared damage bookkeeping for hull and sail: damage accumulates, and a repair set by Restore is
 * taken off gradually whenever health is read.
 */
using System;

namespace Warship.Runtime.Entity.Ship
{
    public abstract class DamagedEntity
    {
        private int _damage;
        private int _startHeal;
        private int _endHeal;
        private int _heal;

        public abstract int GetHealth(int now);

        protected DamagedEntity()
        {
            _damage = 0;
        }

        public void Restore(int restore, int start, int time)
        {
            _startHeal = start;
            _endHeal = _startHeal + time;
            _heal = restore;
            _damage = Math.Max(_damage, 0);
        }

        public bool TakeDamage(Harm harm)
        {
            _damage += harm.Value;
            // Health is checked at the hit's own tick, which also advances any pending repair.
            return GetHealth(harm.Now) > 0;
        }

        protected int CalcDamage(int now)
        {
            // The heal window has ended, so the remaining heal is applied in full once and
            // cleared.
            if (now >= _endHeal)
            {
                _damage -= _heal;
                _heal = 0;
                _damage = Math.Max(0, _damage);
                return _damage;
            }

            // Repair is spread over the rest of the window: 100 points from tick 0 to 5000, read
            // at 2000, give floor(40), leaving 60 to spread from 2000 to 5000.
            var restore = (int)Math.Floor((double)_heal*(now - _startHeal)/(_endHeal - _startHeal));
            _startHeal = now;
            _heal -= restore;
            _damage -= restore;
            _damage = Math.Max(0, _damage);
            return _damage;
        }
    }
}
