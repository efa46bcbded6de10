/*
 * Runs the tutorial as a chain of steps. Start looks up a step's data in the config, skips entries
 * flagged for debug skipping, builds the step through TutorialStepFactory, hooks its StepDone to
 * OnStepDone and raises StepChanged before starting it. OnStepDone records analytics and progress,
 * then calls Start with the step's NextStep, so the chain runs until GetDataByStep returns null
 * and CloseAllTutorial ends it. Initialize hooks UI clicks, which are filtered through the current
 * step's CanClick, along with the skip/next logic events and the Photon connection events. On a
 * Photon disconnect, a revertible step is dropped and the tutorial restarts either at its
 * segment's first step or at the same step.
 */
using System;
using ExitGames.Client.Photon;
using UnityEngine;

namespace SailShips
{
    public class TutorialHandler : ITutorialHandler
    {
        /// <summary>
        /// Raised only by CloseAllTutorial.
        /// </summary>
        public event EventHandler TutorialDone;
        /// <summary>
        /// Raised in Start after the new step is initialized but before its Start runs. The
        /// argument can hold null when the factory returns no step, as it does for Undefined.
        /// </summary>
        public event EventHandler<EventArgsGeneric<ITutorialStep>> StepChanged;

        /// <summary>
        /// Becomes true on the second connection failure reported by either Photon handler, and
        /// stays true afterwards because both handlers only ever set it to true.
        /// </summary>
        public bool BadPhotonConnection { get; set; }


        /// <summary>
        /// True only after exactly one failure. The next failure clears it and sets
        /// BadPhotonConnection instead, so Revert's connection-failure branch applies only in that
        /// one-failure window.
        /// </summary>
        private bool connectionFailed = false;
        
        /// <summary>
        /// Set to true when a step with config data starts, and back to false by CloseAllTutorial.
        /// </summary>
        public bool IsActive { get; private set; }
        /// <summary>
        /// Read by TutorialStep.CanStart. While this is true, a starting step waits in its
        /// WaitStart coroutine instead of showing.
        /// </summary>
        public bool Paused { get; set; }

        /// <summary>
        /// Falls back to MapsBattle.Count when no step is running, which is also the default
        /// TutorialStepData gives _mapBattle.
        /// </summary>
        public MapsBattle MapBattle
        {
            get
            {
                if (_currentStep != null)
                {
                    Debug.LogError($"{_currentStep} {_currentStep.MapBattle}");
                    return _currentStep.MapBattle;
                }
                return MapsBattle.Count;
            }
        }

        public int Mode { get { return _currentStep.BattleMode; } }

        /// <summary>
        /// While the tutorial is active this is the step's _maxPlayers (5 by default in the data);
        /// otherwise it is 2.
        /// </summary>
        public int MaxPlayers
        {
            get
            {
                if (IsActive)
                {
                    return _currentStep.MaxPlayers;
                }

                return 2;
            }
        }

        /// <summary>
        /// False whenever no step is running, so Revert's battle restart needs a step that exists
        /// and has _startBattle set.
        /// </summary>
        public bool StartBattle => _currentStep != null && _currentStep.StartBattle;

        private TutorialStepFactory _factory = new TutorialStepFactory();
        /// <summary>
        /// The index last passed to Start that had config data. Revert restarts from it for
        /// segments that don't reset.
        /// </summary>
        private int _currentStepIndex = 0;
        private ITutorialStep _currentStep;
        private readonly ITutorialConfig _config;

        public TutorialHandler()
        {
            Debug.Log("TutorialHandler Constructor: Loading config resource");
            // Resources.Load looks for the asset at Resources/configs/tutorial_config and types it
            // as TutorialConfig.
            _config = Resources.Load<TutorialConfig>("configs/tutorial_config");

        }

        public override string ToString()
        {
            if (_currentStep != null)
                return "Active tutor step=" + _currentStep.TypeStep;
            return base.ToString();
        }

        /// <summary>
        /// Call this once. Each call adds the handlers again, and every extra copy runs on every
        /// event.
        /// </summary>
        public void Initialize()
        {
            Debug.Log("TutorialHandler Initialize...");
            // The value OnBeforeClick returns comes from CanClick, so the running step decides
            // which clicks pass.
            App.UIManager.BeforeClick += OnBeforeClick;
            App.EventsManager.Subscribe(EventLogic.TutorialSkip, OnSkipStep);
            App.EventsManager.Subscribe(EventLogic.TutorialNext, OnNextStep);
            App.Net.DisconnectedFromPhoton +=App_OnDisconnectedFromPhoton;
            App.Net.FailedToConnectToPhoton += OnFailedToConnectToPhoton;
            App.Net.ConnectionFail += OnPhotonConnectionFailed;
        }

        /// <summary>
        /// Marks the tutorial as skipped through the skipTutor preference, then removes itself from
        /// all four upgrade and purchase events so it runs at most once per subscription.
        /// </summary>
        private void ForceSkipIfUpgrade(object sender, System.EventArgs e)
        {
            Debug.LogFormat("<b><color=green>TutorialHandler ForceSkipIfUpgrade! sender = {0}, args = {1}</color></b>", sender, e); 
            
            PlayerPrefs.SetInt("skipTutor", 1);
            App.EventsManager.UnSubscribe(EventLogic.UpgradeShipPart, ForceSkipIfUpgrade);
            App.EventsManager.UnSubscribe(EventLogic.BuyShip, ForceSkipIfUpgrade);
            App.EventsManager.UnSubscribe(EventLogic.SkipUpgradeShipPart, ForceSkipIfUpgrade);
            App.EventsManager.UnSubscribe(EventLogic.UpgradeTimeEnd, ForceSkipIfUpgrade);
        }

        /// <summary>
        /// A step flagged _debugSkipStep is never created: Start recurses straight into its
        /// _nextStep. For example, if step 3 is flagged with next step_4, Start(3) becomes
        /// Start(4). A chain of flagged steps must therefore end somewhere.
        /// </summary>
        public void Start(int stepIndex)
        {
            Debug.Log($"TutorialHandler: Starting step = {stepIndex}, connectionFailed = {connectionFailed}, badConnection = {BadPhotonConnection} ");

            // Cleared first so that a CloseAllTutorial reached from here neither releases the
            // previous step nor marks it passed; OnStepDone has already done both.
            _currentStep = null;
            var stepData = _config.GetDataByStep(stepIndex);
            if (stepData != null && stepData._debugSkipStep)
            {
                Debug.Log($"<b>DEBUG</b> Skip to next step = {stepData._nextStep}");
                Start((int) stepData._nextStep);
                return;
            }

            if (stepData != null)
            {
                Debug.Log("<b>STARTING STEP</b>  = " + stepData._typeStep);
                // The setter saves progress to PlayerPrefs at once, before the step object even
                // exists.
                App.TutorialProgress.CurrentStep = stepData._typeStep;
                IsActive = true;
                // The factory returns null for Undefined and throws for unknown types. A null step
                // leaves IsActive true with no step, so CanClick lets every click through.
                _currentStep = _factory.Create(stepData._typeStep);
                Debug.LogError($"{_currentStep} CUR STEP");
                // Subscribed before Initialize and Start, because a step can finish inside its own
                // Start, for example when it has the debug-skip flag and calls Done immediately.
                if (_currentStep != null)
                    _currentStep.StepDone += OnStepDone;
                _currentStep?.Initialize(stepData);
                _currentStepIndex = stepIndex;
                // Listeners see the new step before its window and arrow are shown.
                StepChanged.SafeRaise(this, new EventArgsGeneric<ITutorialStep>(_currentStep));
                _currentStep?.Start();
            }
            else
            {
                // No data for this index ends the tutorial.
                CloseAllTutorial();
            }
        }

        /// <summary>
        /// With no running step, every click is allowed.
        /// </summary>
        public bool CanClick(UIEnums e, int id)
        {
            return _currentStep == null || _currentStep.CanClick(e, id);
        }

        /// <summary>
        /// The step's own disconnect handling, such as hiding the window, runs before Revert
        /// replaces the step.
        /// </summary>
        private void App_OnDisconnectedFromPhoton(object sender, EventArgs e)
        {
            Debug.LogFormat("<b>TutorialHandler OnDisconnectedFromPhoton</b>");
            _currentStep?.HandleDisconnect();
            Revert();
        }

        /// <summary>
        /// Two-stage counter. The first failure sets connectionFailed; the second sets
        /// BadPhotonConnection and clears connectionFailed; later failures leave
        /// BadPhotonConnection true.
        /// </summary>
        private void OnFailedToConnectToPhoton(object sender, EventArgsGeneric<DisconnectCause> cause)
        {
            Debug.LogWarningFormat("<color=red>TutorialHandler OnFailedToConnectToPhoton:</color> sender = {0}, cause = {1}", sender, cause.Object1);
            
            if (!connectionFailed && !BadPhotonConnection)
            {
                connectionFailed = true;
            }
            else
            {
                BadPhotonConnection = true;
                connectionFailed = false;
            }
        }

        /// <summary>
        /// Same logic and same flags as OnFailedToConnectToPhoton, so one failure of each kind also
        /// adds up to two failures.
        /// </summary>
        private void OnPhotonConnectionFailed(object sender, EventArgsGeneric<DisconnectCause> cause)
        {
            Debug.LogWarningFormat("<color=red>TutorialHandler OnPhotonConnectionFailed:</color> sender = {0}, cause = {1}", sender, cause.Object1);
            
            if (!connectionFailed && !BadPhotonConnection)
            {
                connectionFailed = true;
            }
            else
            {
                BadPhotonConnection = true;
                connectionFailed = false;
            }
        }
        
        /// <summary>
        /// Steps that can't be reverted keep running untouched through a disconnect.
        /// </summary>
        private void Revert()
        {
            if (_currentStep != null)
            {
                // The segment is looked up while _currentStep still holds the old step, because
                // the lookup needs its TypeStep.
                var segment = _config.GetSegmentByStep((int) _currentStep.TypeStep);
                if (_currentStep.CanBeReverted())
                {

                    Debug.Log($"TutorialHandler Revert: Step {_currentStep.TypeStep} can be reverted => Reverting");
                    // Stopping the waits and the click handler before Release keeps a pending
                    // click or coroutine from calling Done on the abandoned step.
                    _currentStep.AbortWait();
                    _currentStep.Release();
                    _currentStep = null;
                    App.UI.TutorialWindow.HideArrow();
                    App.UI.TutorialWindow.Hide();
                
                    if (segment._resetIfDisconnect)
                    {
                        // Example: if a disconnect hits step_7 in a segment that starts at step_5,
                        // Start(step_5) runs. After this, _currentStep and StartBattle describe
                        // step_5, so the battle restart depends on that step's _startBattle flag.
                        Start((int) segment._startStep);
                        // Both branches reload the tutorial battle; they differ only in which analytics event
                        // is sent first.
                        if (StartBattle && connectionFailed)
                        {
                            Debug.Log("TutorialHandler Revert: Restarting battle due to connection failure");
                            App.Analytics?.DebugEvent("Tutorial_RESTART_BATTLE__CONNECTION_FAILED", "step",
                                _currentStep.TypeStep.ToString());
                            App.Analytics?.ForceSend();
                            App.GoToBattle((int) BattleModes.Tutorial);
                        }
                        else if (StartBattle)
                        {
                            App.Analytics?.DebugEvent("Tutorial_FORCE_RESTART_BATTLE_ON_STEP_REVERT", "step",
                                _currentStep.TypeStep.ToString());
                            App.Analytics?.ForceSend();
                            App.GoToBattle((int) BattleModes.Tutorial);
                        }
                    }
                    else
                    {
                        // Any other segment resumes at the reverted step, as it does at start.
                        Start(_currentStepIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Splits the ComplexKey into the UI element kind and its id.
        /// </summary>
        private bool OnBeforeClick(ComplexKey<UIEnums, int> e)
        {
        
            return CanClick(e.key, e.val);
        }

        private void OnStepDone(object sender, EventArgs e)
        {
            // Guards against a StepDone arriving after the step was cleared by Revert or
            // CloseAllTutorial.
            if (_currentStep == null)
                return;

            // Reads the config again by the step's type, so every step that finishes needs config
            // data for its own type.
            AnalyticsData.FinishedTutorialStep(_currentStep.TypeStep, _config.GetDataByStep((int) _currentStep.TypeStep).stepEndName, _currentStep.AdditionalData);
        
            // Unsubscribed before advancing, so a repeated StepDone from the same step object
            // can't advance the chain twice.
            _currentStep.StepDone -= OnStepDone;
            // At a segment end the window is closed and the saved progress already points at the
            // next step, even before Start runs.
            if (_currentStep.IsFinishSegment)
            {
                App.UI.TutorialWindow.HideArrow();
                App.UI.TutorialWindow.Hide();
                App.TutorialProgress.CurrentStep = (TutorialEnums) _currentStep.NextStep;
                App.TutorialProgress.SetStepPassed(_currentStep.TypeStep);
            }

            // _currentStep still holds the finished step here; Start clears it before building the
            // next one.
            Start(_currentStep.NextStep);
        }
    
        /// <summary>
        /// Both this handler and OnNextStep forward to the current step, so they expect a step to
        /// be running.
        /// </summary>
        private void OnSkipStep(object sender, EventArgs e)
        {
            _currentStep.Skip();
        }
    
        private void OnNextStep(object sender, EventArgs e)
        {
            _currentStep.Done();
        }

        /// <summary>
        /// Reached from Start when there is no data, and from TutorialStep.Start for a Finished
        /// step. Saves Finished as the current step, marks any running step passed and releases it,
        /// reports completion, then raises TutorialDone.
        /// </summary>
        public void CloseAllTutorial()
        {
            Debug.LogFormat("<b>CloseAllTutorial</b>");

            IsActive = false;
            App.TutorialProgress.CurrentStep = TutorialEnums.Finished;
            if (_currentStep != null)
            {
                App.TutorialProgress.SetStepPassed(_currentStep.TypeStep);
                _currentStep.Release();
            }

            _currentStep = null;
            FacebookSDK.TutorialCompleted();

            TutorialDone.SafeRaise(this, EventArgs.Empty);
        }

        /// <summary>
        /// Example: a step in a segment with _resetIfDisconnect returns that segment's first step;
        /// any other step is returned unchanged.
        /// </summary>
        public  TutorialEnums GetSegmentStartingStep(TutorialEnums stepIndex)
        {
            var segment = _config.GetSegmentByStep((int) stepIndex);
            
            if (segment._resetIfDisconnect)
            {
                return segment._startStep;
            }

            return stepIndex;
        }
    }
}
