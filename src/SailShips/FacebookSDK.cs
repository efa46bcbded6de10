/*
 * Reports the completed tutorial to Facebook app events. If the SDK is not initialized yet, it
 * initializes it first and logs from the init callback.
 */
using Facebook.Unity;

namespace SailShips
{
    public static class FacebookSDK
    {
        public static void TutorialCompleted()
        {
            if (FB.IsInitialized)
            {
                LogTutorialCompleted();
            }
            else
            {
                FB.Init(LogTutorialCompleted);
            }
        }

        private static void LogTutorialCompleted()
        {
            FB.LogAppEvent(AppEventName.CompletedTutorial, null, null);
        }
    }
}
