/*
 * Hit and shot counts for one battle; Reset sets both to zero.
 */
namespace Assets.Pirates.Scripts.Statistics
{
    public struct BattleAccuracy
    {
        public int hits;
        public int shoots;

        public void Reset()
        {
            hits = 0;
            shoots = 0;
        }
    }
}
