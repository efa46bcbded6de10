/*
 * One hit: its damage value and the tick it happened at, read by DamagedEntity.TakeDamage.
 */
namespace Warship.Runtime.Entity.Ship
{
    public class Harm
    {
        public int Now { get; private set; }
        public int Value { get; private set; }
        
        public Harm(int now, int damage)
        {
            Now = now;
            Value = damage;
        }
    }
}
