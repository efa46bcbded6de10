/*
 * Tracks reload per cannon for each of the four sides, as arrays holding the tick at which each
 * cannon is ready again.
 */
using System.Collections.Generic;
using Warship.Runtime.Data.Ship;
using Warship.Runtime.Entity.Plain;

namespace Warship.Runtime.Entity
{
    internal class BroadsidesEntity
    {
        private readonly Dictionary<Broadside, int[]> _broadsides;
        private readonly int _reload;

        public BroadsidesEntity(int reload, FiringSectors fs)
        {
            _reload = reload;
            _broadsides = new Dictionary<Broadside, int[]>();
            _broadsides[Broadside.Left] = new int[fs.Left.CannonCount];
            _broadsides[Broadside.Right] = new int[fs.Right.CannonCount];
            _broadsides[Broadside.Front] = new int[fs.Front.CannonCount];
            _broadsides[Broadside.Back] = new int[fs.Back.CannonCount];
            // Zero marks every cannon ready at once, since world ticks are never negative.
            SetTtlAll(0);
        }

        private void SetTtlAll(int ttl)
        {
            foreach (var broadside in _broadsides.Values)
                for (var i = 0; i < broadside.Length; i++)
                    broadside[i] = ttl;
        }

        public bool Shoot(Broadside broadside, int now)
        {
            var cs = _broadsides[broadside];
            // Takes the first ready cannon: with reload 2000 at tick 5000, the first slot holding
            // at most 5000 becomes 7000; a side with no cannons never fires.
            for (var i = 0; i < cs.Length; i++)
                if (cs[i] <= now)
                {
                    cs[i] = now + _reload;
                    return true;
                }
            return false;
        }
    }
}
