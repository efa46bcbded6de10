/*
 * Starts the game from one scene object. Awake creates the App services, Start logs in through
 * Backend, and once the backend is ready the store is initialized with the shop and the tutorial
 * resumes. The device id persists in PlayerPrefs, and the server address comes from the
 * BACKEND_SERVER environment variable, with a built-in default.
 */
using System;
using UnityEngine;
using Warship.Models.Data.Market;

namespace SailShips
{
    public class Bootstrapper : MonoBehaviour
    {
        private const string DeviceIdKey = "device_id";
        private const string DefaultBackendServer = "http://127.0.0.1:5080/";

        public static MonoBehaviour Coroutine { get; set; }

        [SerializeField]
        private UIRoot _uiRoot;

        private void Awake()
        {
            // Set first so that Boot's coroutine helpers work for anything created below.
            Coroutine = this;
            App.BackendServer = ReadBackendServer();
            App.DeviceID = ReadDeviceId();
            Boot.Localization = new Localization();
            App.EventsManager = new EventsManager();
            App.UIManager = new UIManager();
            App.Analytics = new Analytics();
            App.UI = _uiRoot;
            App.Match = new Match();
            App.PlayersHolder = new PlayersHolder();
            App.ViewData = new ViewData();
            App.Net = new Net();
            App.Ads = new Ads();
            App.Purchaser = new Purchaser();
            // Purchaser must exist first, because BuyController subscribes to its Paid event in
            // its constructor.
            App.BuyController = new BuyController(App.Purchaser);
            App.TutorialProgress = new TutorialProgress();
            // Created last, after App.BackendServer has been read, since its constructor takes
            // that address.
            App.Backend = new Backend(App.BackendServer);
        }

        private void Start()
        {
            Debug.Log($"Bootstrapper: starting against {App.BackendServer} as device {App.DeviceID}");
            App.Backend.Start(OnBackendReady, error => Debug.LogError($"Bootstrapper: start failed: {error}"));
        }

        private static void OnBackendReady()
        {
            App.Purchaser.Initialize(App.Backend.StaticData.Read<Shop>("shop"));
            StartTutorial();
        }

        private static void StartTutorial()
        {
            var handler = new TutorialHandler();
            App.TutorialHandler = handler;
            handler.Initialize();
            var current = App.TutorialProgress.CurrentStep;
            // A finished tutorial starts nothing, but the handler has already been created and
            // assigned to App.TutorialHandler either way.
            if (current == TutorialEnums.Finished)
                return;
            // No saved progress means the tutorial begins at step_1.
            if (current == TutorialEnums.Undefined)
                current = TutorialEnums.step_1;
            // When a configured segment contains the step, the step is replaced by what
            // GetSegmentStartingStep returns for it.
            if (Resources.Load<TutorialConfig>("configs/tutorial_config").GetSegmentByStep((int) current) != null)
                current = handler.GetSegmentStartingStep(current);
            handler.Start((int) current);
            // A step may ask to open with a battle, in which case the battle of the handler's mode
            // is joined at once.
            if (handler.IsActive && handler.StartBattle)
                App.GoToBattle(handler.Mode);
        }

        private static string ReadBackendServer()
        {
            var server = Environment.GetEnvironmentVariable("BACKEND_SERVER");
            if (string.IsNullOrEmpty(server))
                return DefaultBackendServer;
            // A trailing slash is ensured, so host:5080 becomes host:5080/, while a value already
            // ending in a slash is kept as it is.
            return server.EndsWith("/") ? server : server + "/";
        }

        private static string ReadDeviceId()
        {
            var id = PlayerPrefs.GetString(DeviceIdKey, string.Empty);
            if (string.IsNullOrEmpty(id))
            {
                // A new id is a GUID in N format, 32 hex digits without hyphens. It is saved at
                // once so later runs reuse it.
                id = Guid.NewGuid().ToString("N");
                PlayerPrefs.SetString(DeviceIdKey, id);
                PlayerPrefs.Save();
            }
            return id;
        }
    }
}
