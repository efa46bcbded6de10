/*
 * Event codes, stored as a short, which ChoosedEvent writes first in its bytes. Setup steps take 1
 * to 5 and combat events 10 to 18.
 */
namespace Warship.Runtime.Events
{
    public enum GameplayEvents : short
    {
        Gathering = 1,
        Loading = 2,
        ChooseShip = 3,
        Spawn = 4,
        Start = 5,
        ShootEvent = 10,
        HitEvent = 11,
        ConsumeEvent = 12,
        OnConsumeEvent = 13,
        HealthEvent = 14,
        DestroyEvent = 15,
        StatsEvent = 16,
        LeaveEvent = 17,
        FinishEvent = 18
    }
}
