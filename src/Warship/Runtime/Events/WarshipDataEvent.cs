/*
 * An empty class with no members.
 */
using Warship.Runtime.Entity.Ship;

namespace Warship.Runtime.Events
{
    public class WarshipDataEvent
    {
    }
}
