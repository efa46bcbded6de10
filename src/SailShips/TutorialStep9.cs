using UnityEngine;

namespace SailShips
{
    /// <summary>
    /// Step that finishes on the first touch or left mouse press anywhere, with the pointer arrow
    /// hidden.
    /// </summary>
    public class TutorialStep9 : TutorialStep
    {
        private Coroutine touchCounter;

        public override void Initialize(TutorialStepData data)
        {
            base.Initialize(data);

            App.UI.TutorialWindow.HideArrow();
         
            touchCounter = Bootstrapper.Coroutine.StartCoroutine(TouchCounter());
        }

        private System.Collections.IEnumerator TouchCounter()
        {
            // Skip one frame so the press that started this step is not counted as its finishing
            // touch; a touch still held from it is not a new one either.
            yield return null;            
            while ((Input.touchCount < 1 || Input.GetTouch(0).phase != TouchPhase.Began) && !Input.GetMouseButtonDown(0))
            {
                yield return null;
            }
        
            Done();
        }

        /// <summary>
        /// Only stops the touch wait; unlike the base Release, this one has work to do because its
        /// coroutine outlives the step otherwise.
        /// </summary>
        public override void Release()
        {
            if (touchCounter != null)
            {
                Bootstrapper.Coroutine.StopCoroutine(touchCounter);
            }
        }
    }
}
