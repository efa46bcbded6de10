/*
 * Pairs a key with a value; ToString joins them with a colon, so 3 and 7 give 3:7.
 */
namespace SailShips
{
    public struct ComplexKey<TK, TV>
    {
        public TK key;
        public TV val;

        public ComplexKey(TK key, TV val)
        {
            this.key = key;
            this.val = val;
        }

        public override string ToString()
        {
            return key + ":" + val;
        }
    }
}
