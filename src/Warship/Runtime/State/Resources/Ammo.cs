/*
 * A count of bomb ammunition, which defaults to 0.
 */
namespace Warship.Runtime.State.Resources
{
    public class Ammo
    {
        public Ammo()
        {
        }
        
        public int Bomb { get; set; }
    }
}
