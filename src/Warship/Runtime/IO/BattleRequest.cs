/*
 * A request that names the chosen ship by integer id.
 */
namespace Warship.Runtime.IO
{
    public class BattleRequest
    {
        public BattleRequest()
        {
        }
        
        public int Ship { get; set; }
    }
}
