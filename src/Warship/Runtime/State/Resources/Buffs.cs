/*
 * A count of the BlackMark buff, which defaults to 0.
 */
namespace Warship.Runtime.State.Resources
{
    public class Buffs
    {
        public Buffs()
        {
        }
        
        public int BlackMark { get; set; }
    }
}
