using UnityEngine;

namespace SailShips
{
    /// <summary>
    /// The root of the scene's UI: the screen state tutorial steps wait on and the windows others reach.
    /// </summary>
    public class UIRoot : MonoBehaviour
    {
        public enum UIState
        {
            Main,
            Battle
        }

        public UIState State = UIState.Main;
        public TutorialWindow TutorialWindow;
        public GameObject Bank;
        public ShipYardStats ShipYardStats;
    }
}
