/*
 * A request that identifies a map and a mode by integer id.
 */
namespace Warship.Runtime.IO
{
    public class BattleDataRequest
    {
        public BattleDataRequest()
        {
        }
        
        public int Map { get; set; }
        public int Mode { get; set; }
    }
}
