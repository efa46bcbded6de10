/*
 * Short-based map coordinates; the empty constructor leaves both at 0 for object initializers such
 * as the one in SpawnEvent.
 */
namespace Warship.Runtime.Entity.Plain
{
    public class Position
    {
        public Position()
        {
            
        }

        public Position(short x, short y)
        {
            X = x;
            Y = y;
        }

        public short X { get; set; }
        public short Y { get; set; }
    }
}
