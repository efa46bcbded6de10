/*
 * Drives the tutorial step machine. The constructor builds a bare world of managers and a
 * TutorialWindow whose dialog, text, mentors and arrow are injected through Serialized.Set. It
 * also creates a TutorialHandler whose StepChanged and TutorialDone events are recorded. StartAt
 * sets the UI state and starts a step; taps and manager events then advance it, and tests compare
 * the recorded step list and TutorialProgress. Buttons bound through the UIManager log their
 * clicks, so a test can tell which ones a locked step let through. One test instead boots the full
 * game against a ServerFixture and plays from step_1 to Finished.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Facebook.Unity;
using SailShips;
using UnityEngine;
using UnityEngine.UI;
using Warship.Runtime.Events;
using Xunit;

/// <summary>
/// Shares the Engine collection with StoreTests, so the two never run at once over the same static
/// App state.
/// </summary>
[Collection("Engine")]
public class TutorialTests : IDisposable
{
    /// <summary>
    /// Exists only to give Bootstrapper.Coroutine a component to run coroutines on.
    /// </summary>
    private class CoroutineHost : MonoBehaviour
    {
    }

    private readonly TutorialHandler _handler;
    private readonly TutorialWindow _window;
    private readonly Text _text;
    private readonly Transform _arrow;
    /// <summary>
    /// Each StepChanged appends the step that began, in order, so a restarted step appears twice.
    /// </summary>
    private readonly List<TutorialEnums> _started = new List<TutorialEnums>();
    /// <summary>
    /// Clicks that got past the UIManager, as "enum:id"; blocked clicks never appear.
    /// </summary>
    private readonly List<string> _clicks = new List<string>();
    private bool _done;

    public TutorialTests()
    {
        EngineHost.Reset();
        PlayerPrefs.DeleteAll();
        Bootstrapper.Coroutine = new GameObject("Bootstrapper").AddComponent<CoroutineHost>();
        Boot.Localization = new Localization();
        App.UIManager = new UIManager();
        App.EventsManager = new EventsManager();
        App.Match = new Match();
        App.Net = new Net();
        App.TutorialProgress = new TutorialProgress();
        App.UI = new GameObject("UIRoot").AddComponent<UIRoot>();

        _window = new GameObject("TutorialWindow", typeof(RectTransform)).AddComponent<TutorialWindow>();
        var dialog = Child("Dialog");
        _text = dialog.gameObject.AddComponent<Text>();
        _arrow = Child("Arrow");
        Serialized.Set(_window, "_dialog", dialog);
        Serialized.Set(_window, "_descriptionTextMessage", _text);
        Serialized.Set(_window, "_mentorLeft", Child("MentorLeft").gameObject);
        Serialized.Set(_window, "_mentorRight", Child("MentorRight").gameObject);
        Serialized.Set(_window, "_arrow", _arrow);
        // The window starts hidden; a step shows it only once the UI is in that step's state.
        _window.gameObject.SetActive(false);
        App.UI.TutorialWindow = _window;

        _handler = new TutorialHandler();
        App.TutorialHandler = _handler;
        // Handlers are attached after Initialize, so the lists hold only what happens after it.
        _handler.Initialize();
        _handler.StepChanged += (s, e) => _started.Add(e.Object1.TypeStep);
        _handler.TutorialDone += (s, e) => _done = true;
    }

    public void Dispose()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    private Transform Child(string name)
    {
        var child = new GameObject(name, typeof(RectTransform)).transform;
        child.SetParent(_window.transform);
        return child;
    }

    private Button Bind(UIEnums e, int id = 0)
    {
        // The id goes into both the name and the logged click, so two buttons of one enum, such as
        // two buy buttons, stay distinguishable.
        var button = new GameObject(e + "_" + id, typeof(RectTransform)).AddComponent<Button>();
        App.UIManager.Bind(button, e, () => _clicks.Add(e + ":" + id), id);
        return button;
    }

    private static void Tap()
    {
        // A click at (10,10), away from any bound button; the two frames let the handler see it
        // before the next check.
        EngineHost.Click(new Vector2(10, 10));
        EngineHost.RunFrames(2);
    }

    private void StartAt(int step, UIRoot.UIState state)
    {
        // State is set before Start because a step whose state does not match stays hidden, as the
        // first test shows.
        App.UI.State = state;
        _handler.Start(step);
        EngineHost.RunFrames(2);
    }

    private static TutorialEnums[] Steps(params int[] steps)
    {
        // Casts step numbers to TutorialEnums so expected sequences read as plain numbers.
        return Array.ConvertAll(steps, s => (TutorialEnums) s);
    }

    [Fact]
    public void StepsWaitForTheirStateShowTextAndFinishOnClickOrEvents()
    {
        // Step 11 waits in Battle: the window stays hidden until the state becomes Main.
        StartAt(11, UIRoot.UIState.Battle);
        Assert.False(_window.gameObject.activeSelf);
        App.UI.State = UIRoot.UIState.Main;
        EngineHost.RunFrames(2);
        Assert.True(_window.gameObject.activeSelf);
        Assert.Equal("Welcome to the shipyard. Here your fleet grows.", _text.text);

        // Taps finish steps 11, 12, 13 and 16, while the two TutorialNext events finish 14 and 15,
        // ending at 17.
        Tap();
        Assert.Equal("Pick the British yard again.", _text.text);
        Tap();
        Tap();
        App.EventsManager.Raise(EventLogic.TutorialNext);
        App.EventsManager.Raise(EventLogic.TutorialNext);
        EngineHost.RunFrames(2);
        Tap();

        Assert.Equal(Steps(11, 12, 13, 14, 15, 16, 17), _started);
        Assert.Equal(TutorialEnums.step_17, App.TutorialProgress.CurrentStep);
        Assert.True(App.TutorialProgress.IsStepPassed(TutorialEnums.step_16));
    }

    [Fact]
    public void StartedGamePlaysFromTheFirstStepToFinishedByWhatThePlayerDoes()
    {
        // Owned and disposed by this test alone, unlike the class fixture StoreTests receives.
        using var server = new ServerFixture();
        var window = StartTests.Boot(server.Url);
        // Buy-button ids rise for the whole test run; a fresh game binds its first one as 1.
        typeof(UIBuyObject).GetField("_count", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
        Button buy = null;
        // Made before the loop, so the popup exists when step 18 shows it and step 20 closes it.
        var popup = StoreTests.PremiumPopup();
        for (var step = TutorialEnums.step_1; step <= TutorialEnums.step_35; step++)
        {
            // Steps 11 and 31 are reached through a finished battle, so a win for the local player
            // is delivered first.
            if (step == TutorialEnums.step_11 || step == TutorialEnums.step_31)
                StartTests.Deliver(new FinishEvent { PlayerId = (byte) PhotonNetwork.player.ID, Win = true });
            // Waits for both the window and the expected step; the step name labels the failure,
            // so a stall shows where the run stopped.
            Assert.True(EngineHost.RunUntil(() => window.gameObject.activeSelf && App.TutorialProgress.CurrentStep == step), step.ToString());
            EngineHost.RunFrames(3);
            // The gold button is made during step 17, which a tap still finishes, so it exists
            // with id 1 when step 18 needs it.
            if (step == TutorialEnums.step_17)
                StoreTests.BuyButton("gold_1", out buy);
            if (step == TutorialEnums.step_18)
            {
                // Step 18 ends on the buy click, and the popup then stays open until step 20 ends
                // on its close button.
                buy.onClick.Invoke();
                popup.Show();
            }
            else if (step == TutorialEnums.step_20)
                popup.closeButton.onClick.Invoke();
            else
                Tap();
        }

        Assert.Equal(TutorialEnums.Finished, App.TutorialProgress.CurrentStep);
        Assert.False(App.TutorialHandler.IsActive);
    }

    [Fact]
    public void LastStepClosesTheTutorial()
    {
        // One tap on the last step fires TutorialDone, deactivates the handler, stores Finished
        // and logs the completed-tutorial app event.
        StartAt(35, UIRoot.UIState.Main);
        Tap();

        Assert.True(_done);
        Assert.False(_handler.IsActive);
        Assert.Equal(TutorialEnums.Finished, App.TutorialProgress.CurrentStep);
        Assert.True(App.TutorialProgress.IsStepPassed(TutorialEnums.step_35));
        Assert.Contains(FBHost.Events, e => e.Name == AppEventName.CompletedTutorial);
    }

    [Fact]
    public void LockedStepPointsAtItsButtonAndLetsThroughOnlyItAndItsAllowedList()
    {
        // Two buttons share the buy enum and differ only by id; buy1 alone is placed, since step
        // 18's arrow should land on it.
        var buy1 = Bind(UIEnums.UIBuyObject_Buy, 1);
        buy1.transform.position = new Vector3(200, 300, 0);
        var buy2 = Bind(UIEnums.UIBuyObject_Buy, 2);
        var close = Bind(UIEnums.UIPopUpPremium_CloseButton);
        var france = Bind(UIEnums.UIShipYard_France);

        StartAt(18, UIRoot.UIState.Battle);
        // Before the state matches, step 18 is not shown and does not lock input, so this click is
        // recorded.
        france.onClick.Invoke();
        App.UI.State = UIRoot.UIState.Main;
        EngineHost.RunFrames(4);
        // The arrow sits at the button's x and 60 below its y: (200, 300) gives (200, 240).
        Assert.Equal(new Vector3(200, 240, 0), _arrow.localPosition);
        // While step 18 is locked, France and buy2 are blocked; the close button is on the allowed
        // list, and buy1 is the target, whose click finishes the step. Step 19 then lets France
        // through.
        france.onClick.Invoke();
        buy2.onClick.Invoke();
        close.onClick.Invoke();
        buy1.onClick.Invoke();
        france.onClick.Invoke();

        Assert.Equal(new[] { "UIShipYard_France:0", "UIPopUpPremium_CloseButton:0", "UIBuyObject_Buy:1", "UIShipYard_France:0" }, _clicks);
        Assert.Equal(Steps(18, 19), _started);
    }

    [Fact]
    public void DisconnectRestartsTheBattleSegmentAndItsBattle()
    {
        // Disconnecting during step 6 restarts from step 4, sets the match mode override to 2 and
        // shows the window again.
        StartAt(6, UIRoot.UIState.Battle);
        PhotonHost.DropConnection(DisconnectCause.Exception);

        Assert.Equal(Steps(6, 4), _started);
        Assert.Equal(2, App.Match.OverridedMode);
        Assert.True(_window.gameObject.activeSelf);
    }

    [Fact]
    public void DisconnectLeavesANonRevertibleStepRunning()
    {
        // Step 10 is not reverted by a disconnect: its window is hidden and a tap still moves it
        // on to 11.
        StartAt(10, UIRoot.UIState.Battle);
        PhotonHost.DropConnection(DisconnectCause.Exception);
        Assert.False(_window.gameObject.activeSelf);

        Tap();
        Assert.Equal(Steps(10, 11), _started);
        Assert.Equal(TutorialEnums.step_11, App.TutorialProgress.CurrentStep);
    }

    [Fact]
    public void DisconnectRestartsARevertibleStepOfASegmentThatDoesNotReset()
    {
        // Step 12 restarts in place, so it is reported twice, and the handler's MaxPlayers reads
        // 5.
        StartAt(12, UIRoot.UIState.Main);
        PhotonHost.DropConnection(DisconnectCause.Exception);

        Assert.Equal(Steps(12, 12), _started);
        Assert.True(_window.gameObject.activeSelf);
        Assert.Equal(5, _handler.MaxPlayers);
    }

    [Fact]
    public void AFingerStillHeldFromTheLastStepDoesNotFinishTheNext()
    {
        // The first touch finishes step 8, but keeping that finger down as Stationary for three
        // frames must not also finish step 9.
        StartAt(8, UIRoot.UIState.Battle);
        EngineHost.Touch(new Vector2(10, 10));
        EngineHost.RunFrames(1);
        for (var i = 0; i < 3; i++)
        {
            EngineHost.Touch(new Vector2(10, 10), TouchPhase.Stationary);
            EngineHost.RunFrames(1);
        }
        Assert.Equal(Steps(8, 9), _started);

        // Only a fresh touch finishes step 9.
        EngineHost.Touch(new Vector2(10, 10));
        EngineHost.RunFrames(2);
        Assert.Equal(Steps(8, 9, 10), _started);
    }

    [Fact]
    public void TwoConnectionFailuresInARowMarkABadConnection()
    {
        // One failed connect leaves the flag clear; a second failure in a row sets it.
        PhotonHost.FailConnect(DisconnectCause.ExceptionOnConnect);
        Assert.False(_handler.BadPhotonConnection);
        PhotonHost.FailConnect(DisconnectCause.ExceptionOnConnect);
        Assert.True(_handler.BadPhotonConnection);
    }

    [Fact]
    public void SegmentEndIsReadBackByANewProgressAndResumesAtTheSegmentStart()
    {
        var close = Bind(UIEnums.UIPopUpPremium_CloseButton);
        // Closing the popup finishes step 20, the last step of its segment.
        StartAt(20, UIRoot.UIState.Main);
        close.onClick.Invoke();

        // A fresh TutorialProgress reads back the stored position: 21 is current and 20 passed,
        // while 19 was never passed because the test started at 20.
        var progress = new TutorialProgress();
        Assert.Equal(TutorialEnums.step_21, progress.CurrentStep);
        Assert.True(progress.IsStepPassed(TutorialEnums.step_20));
        Assert.False(progress.IsStepPassed(TutorialEnums.step_19));
        // Step 24 belongs to the segment that starts at 21, and step 33 starts its own segment.
        Assert.Equal(TutorialEnums.step_21, _handler.GetSegmentStartingStep(TutorialEnums.step_24));
        Assert.Equal(TutorialEnums.step_33, _handler.GetSegmentStartingStep(TutorialEnums.step_33));
    }

    [Fact]
    public void DebugSkippedStepIsPassedOverAndTheSkipEventMovesOn()
    {
        // Reaches the handler's private config to mark step 32 as debug-skipped; the finally
        // clears the flag again even if a step throws.
        var config = (TutorialConfig) typeof(TutorialHandler).GetField("_config", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_handler);
        config.GetDataByStep(32)._debugSkipStep = true;
        try
        {
            StartAt(31, UIRoot.UIState.Main);
            // The tap ends 31 and jumps over 32 to 33; TutorialSkip then moves 33 to 34, so 32
            // never appears in _started.
            Tap();
            App.EventsManager.Raise(EventLogic.TutorialSkip);
        }
        finally
        {
            config.GetDataByStep(32)._debugSkipStep = false;
        }

        Assert.Equal(Steps(31, 33, 34), _started);
        Assert.Equal(TutorialEnums.step_34, App.TutorialProgress.CurrentStep);
    }
}
