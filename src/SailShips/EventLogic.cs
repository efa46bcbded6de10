/*
 * Names the game-wide logic events that EventsManager subscribes handlers to and raises.
 */
namespace SailShips
{
    public enum EventLogic
    {
        TutorialSkip,
        TutorialNext,
        UpgradeShipPart,
        BuyShip,
        BuyShipPremium,
        SkipUpgradeShipPart,
        UpgradeTimeEnd,
        PlayerStatsUpdate
    }
}
