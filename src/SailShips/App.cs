/*
 * Holds the game's shared services as static properties that Bootstrapper.Awake fills in at
 * startup, so reading any of them before that Awake yields null.
 */
namespace SailShips
{
    public static class App
    {
        public static UIManager UIManager { get; set; }
        public static EventsManager EventsManager { get; set; }
        public static Net Net { get; set; }
        public static ITutorialProgress TutorialProgress { get; set; }
        public static ITutorialHandler TutorialHandler { get; set; }
        public static UIRoot UI { get; set; }
        public static Analytics Analytics { get; set; }
        public static Purchaser Purchaser { get; set; }
        public static BuyController BuyController { get; set; }
        public static Backend Backend { get; set; }
        public static string BackendServer { get; set; }
        public static Ads Ads { get; set; }
        public static string DeviceID { get; set; }
        public static Match Match { get; set; }
        public static PlayersHolder PlayersHolder { get; set; }
        public static ViewData ViewData { get; set; }

        /// <summary>
        /// Passes straight to Net.GoToBattle, so App.Net must be assigned before anything asks for
        /// a battle.
        /// </summary>
        public static void GoToBattle(int mode)
        {
            Net.GoToBattle(mode);
        }
    }
}
