/*
 * Base class for a tutorial step. TutorialHandler calls Initialize with the step's config data and
 * then Start. Start either shows the tutorial window (mentor text, dialog position, arrow) and
 * arms the ways to finish, or polls every frame in WaitStart until the UI state matches and the
 * handler isn't paused. A step finishes through Done (a click on the active button, a click
 * anywhere, or an outside call) or through Skip; both end in OnStepDone, which releases the step,
 * hides the window and raises StepDone. While the step is showing, CanClick limits input to the
 * active button and an allowed list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SailShips
{
    public abstract class TutorialStep : ITutorialStep
    {
        /// <summary>
        /// Becomes true only once Start passes its start check. While it is false, CanClick lets
        /// all clicks through.
        /// </summary>
        private bool _isActive;
        protected TutorialStepData _Data;
        /// <summary>
        /// The coroutine handles are kept so that AbortWait and Done can stop them.
        /// </summary>
        private Coroutine _waitStartRoutine;
        private Coroutine _waitClickToDoneRoutine;
        private Coroutine _waitClickToHideRoutine;
        public event EventHandler StepDone;
        public bool IsActiveButton => _Data._activeButtonClickStepDone;
        public int NextStep => (int)_Data._nextStep;
        public bool IsFinishSegment => _Data._finishSegment;

        /// <summary>
        /// Reads Undefined until Initialize supplies data.
        /// </summary>
        public TutorialEnums TypeStep
        {
            get
            {
                if (_Data != null)
                {
                    return _Data._typeStep;
                }
                return TutorialEnums.Undefined;

            }
        }
        public MapsBattle MapBattle => _Data._mapBattle;
        public int BattleMode => (int)_Data._battleMode;
        public int MaxPlayers => _Data._maxPlayers;
        public bool StartBattle => _Data._startBattle;

        /// <summary>
        /// TutorialHandler passes this to analytics when the step finishes.
        /// </summary>
        public Dictionary<string, object> AdditionalData { get; set; } = new Dictionary<string, object>();

        /// <summary>
        /// A second gate alongside CanStart. While it is false, Start parks in WaitStart until it
        /// turns true.
        /// </summary>
        public bool canStartManually = true;

        public virtual void Initialize(TutorialStepData data)
        {
            _Data = data;
        }

        public virtual void Start()
        {
            // A debug-skipped step finishes at once without showing anything.
            if (_Data._debugSkipStep)
            {
                Done();
                return;
            }

            // A Finished step closes the tutorial and shows nothing.
            if (_Data._typeStep == TutorialEnums.Finished)
            {
                Release();
                App.TutorialHandler.CloseAllTutorial();
                return;
            }

            if (CanStart() && canStartManually)
            {
                Debug.LogFormat("<b>TutorialStep Started: Starting step {0}, _isActive = {1}, UI State {2} == {3}.</b>", TypeStep, _isActive, App.UI.State, _Data._stateCondition);


                _isActive = true;
                App.UI.TutorialWindow.Show();
                // OnStart runs after the window is shown, so a subclass can adjust the window,
                // which the following calls then configure further.
                OnStart();
                App.UI.TutorialWindow.SetIgnoreLockInput(false);
                App.UI.TutorialWindow.SetMentorAlign(_Data._mentorAlign, _Data._showMentor);
                App.UI.TutorialWindow.SetDescription(Boot.Localization.Get(_Data._localeKey));


                App.UI.TutorialWindow.SetPosition(_Data._offsetDialog);
                if (_Data._showArrow)
                {
                    // The arrow appears after the configured delay. When an active button is set,
                    // the arrow is hidden and placed on that button two frames later by
                    // ArrowCallback; otherwise it shows at _offsetArrow.
                    Boot.WaitTime(_Data._waitBeforeShowArrow, () =>
                    {
                        App.UI.TutorialWindow.RotateArrow(_Data._rotateArrow);
                        if (_Data._activeButton != UIEnums.none)
                        {
                            App.UI.TutorialWindow.HideArrow();
                            Boot.WaitFrames(2, () => { ArrowCallback(_Data.alternativeElementName); });
                        }
                        else
                        {
                            App.UI.TutorialWindow.ShowArrow();
                            App.UI.TutorialWindow.SetArrowPosition(_Data._offsetArrow);
                        }

                        // Only whether the animation name is empty matters. A non-empty name picks
                        // swipe or swipeReverse by isReverse; an empty one picks select.
                        if (string.IsNullOrEmpty(_Data._arrowAnimationName) == false)
                        {
                            App.UI.TutorialWindow.AnimateArrow(_Data.isReverse ? "swipeReverse" : "swipe");
                        }

                        else
                        {
                            App.UI.TutorialWindow.AnimateArrow("select");
                        }

                    });
                }
                else
                {
                    App.UI.TutorialWindow.HideArrow();
                }

                // Removed again in Done and AbortWait.
                if (_Data._activeButtonClickStepDone)
                {
                    App.UIManager.Clicked += OnActiveButtonClicked;
                }

                // A click anywhere finishes the step. Without that flag, outside the Battle state
                // a click only hides the mentor and the arrow, and the step stays active.
                if (_Data._anywhereClickStepDone)
                {
                    _waitClickToDoneRoutine = Bootstrapper.Coroutine.StartCoroutine(WaitClickToDone());
                }
                else if (_Data._stateCondition != UIRoot.UIState.Battle)
                {
                    _waitClickToHideRoutine = Bootstrapper.Coroutine.StartCoroutine(WaitClickToHide());
                }
            }
            else
            {
                Debug.Log(string.Format(
                    "TutorialStep Start: Can't start step {0} right now, {1} != required {2} or Paused = {3}. Starting coroutine to wait...",
                    TypeStep, App.UI.State, _Data._stateCondition, App.TutorialHandler.Paused));
                _isActive = false;
                // When the conditions hold, the coroutine calls Start again, which rechecks them.
                _waitStartRoutine = Bootstrapper.Coroutine.StartCoroutine(WaitStart());
            }
        }

        public virtual void OnStart()
        {
        }

        /// <summary>
        /// Finds the centre of the active button in world space. Example: pivot (0,0) on a 200×100
        /// rect gives an offset of (100,50), moving from the corner to the centre; pivot (0.5,0.5)
        /// gives zero. A non-empty alternativeElementName replaces that position with a scene
        /// object's position. The result is converted into the window's local space and
        /// _offsetArrow is added.
        /// </summary>
        private void ArrowCallback(String alternativeElementName="")
        {
            // This runs frames after the step started, so the data or the UI may be gone by then.
            if (_Data == null || App.UI == null)
            {
                Debug.LogError(
                    "TutorialStep ArrowCallback: something went wrong while we've been waiting! _Data or App.UI is null! Aborting.");
                return;
            }

            var target = App.UIManager.GetButtonTransform(_Data._activeButton, _Data._activeButtonID);
            var position = target.transform.position;
            var buttonOffset = new Vector3(target.rect.width * (0.5f - target.pivot.x),
                target.rect.height * (0.5f - target.pivot.y), 0f);
            position += buttonOffset;
            if (!alternativeElementName.Equals(""))
            {
                position = GameObject.Find(alternativeElementName).transform.position;
            }
            var newPos = App.UI.TutorialWindow.transform.InverseTransformPoint(position);
            App.UI.TutorialWindow.ShowArrow();
            App.UI.TutorialWindow.SetArrowPosition(newPos + _Data._offsetArrow);
        }

        private void OnActiveButtonClicked(ComplexKey<UIEnums, int> e)
        {
            // Both the element kind and its id must match.
            if (e.key == _Data._activeButton && e.val == _Data._activeButtonID)
            {
                Done();
            }
        }

        /// <summary>
        /// Stops every wait and the click handler without finishing the step; Revert uses this
        /// before releasing.
        /// </summary>
        public void AbortWait()
        {
            App.UIManager.Clicked -= OnActiveButtonClicked;
            StopRoutine(ref _waitStartRoutine);
            StopRoutine(ref _waitClickToDoneRoutine);
            StopRoutine(ref _waitClickToHideRoutine);
        }

        /// <summary>
        /// Taking the field by ref lets it be reset to null, so calling this again does nothing.
        /// </summary>
        private void StopRoutine(ref Coroutine routine)
        {
            if (routine != null)
            {
                Bootstrapper.Coroutine.StopCoroutine(routine);
                routine = null;
            }
        }

        /// <summary>
        /// Unlike Done, this never writes saved progress.
        /// </summary>
        public virtual void Skip()
        {
            AbortWait();
            OnStepDone();
        }

        public virtual void Done()
        {
            App.UIManager.Clicked -= OnActiveButtonClicked;
            StopRoutine(ref _waitClickToDoneRoutine);
            StopRoutine(ref _waitClickToHideRoutine);
            // Saves the step after this one. Example: a step whose value is 7 stores 8.
            // ResetProgress sets this value back to 1.
            if (_Data.saveProgress)
            {
                PlayerPrefs.SetInt("TutorialSavedStep", (int) _Data._typeStep + 1);
            }

            OnStepDone();
        }

        /// <summary>
        /// The checks run in order: an inactive step allows everything; _dontLockInput, which is
        /// true by default, allows everything; the allowed list passes any element of a listed kind
        /// regardless of id; otherwise only the exact active button and id pass.
        /// </summary>
        public bool CanClick(UIEnums e, int id)
        {
            if (!_isActive)
            {
                return true;
            }

            if (_Data._dontLockInput)
            {
                return true;
            }

            if (_Data._listOfAllowed.Contains(e))
            {
                return true;
            }

            return this._Data._activeButton == e && id == this._Data._activeButtonID;
        }

        public virtual bool CanStart()
        {
            return App.UI.State == _Data._stateCondition && !App.TutorialHandler.Paused;
        }

        public virtual void Release()
        {
        }

        public virtual bool CanBeActive(UIRoot.UIState state)
        {
            return this._Data._stateCondition == state;
        }

        public virtual bool CanBeReverted()
        {
            return _Data._canBeReverted;
        }

        /// <summary>
        /// Release runs before StepDone, so the handler starts the next step only after this one
        /// has cleaned up.
        /// </summary>
        protected void OnStepDone()
        {
            Debug.LogFormat("<b>TutorialStep OnStepDone: Step {0}.</b> Releasing and hiding...", TypeStep);

            Release();
            App.UI.TutorialWindow.Hide();
            StepDone.SafeRaise(this, EventArgs.Empty);
        }

        /// <summary>
        /// TutorialHandler calls Revert right after this.
        /// </summary>
        public virtual void HandleDisconnect()
        {
            Debug.Log($"TutorialStep base HandleDisconnect");
            if (_Data._closeWndIfDisconnect)
            {
                Debug.Log($"Hiding Tutorial on disconnect and _closeWndIfDisconnect = {_Data._closeWndIfDisconnect}");
                App.UI.TutorialWindow.Hide();
                
            }
        }

        private IEnumerator WaitStart()
        {
            while (!CanStart() || !canStartManually)
            {
                yield return null;
            }
            
            Debug.Log("Wait is over, proceeding with start...");

            Start();
        }

        /// <summary>
        /// The first yield skips the current frame, so the click that triggered the step isn't
        /// counted. After that, either a new touch or a mouse press ends the wait.
        /// </summary>
        private IEnumerator WaitClickToDone()
        {
            yield return null; 
            while ((Input.touchCount < 1 || Input.GetTouch(0).phase != TouchPhase.Began) && !Input.GetMouseButtonDown(0))
            {
                yield return null;
            }

            Done();
        }

        private IEnumerator WaitClickToHide()
        {
            yield return null; 
            while ((Input.touchCount < 1 || Input.GetTouch(0).phase != TouchPhase.Began) && !Input.GetMouseButtonDown(0))
            {
                yield return null;
            }

            App.UI.TutorialWindow.HideMentor();
            App.UI.TutorialWindow.HideArrow();
        }
    }
}
