/*
 * Sets the overlay's pieces directly: the whole window's visibility, the dialog panel and its
 * position, which side's mentor figure shows, and the arrow's visibility, rotation and position.
 * IgnoreLockInput and ArrowAnimation are only stored here for other code to read; this class does
 * not act on them.
 */
using UnityEngine;

namespace SailShips
{
    /// <summary>
    /// The tutorial overlay: the mentor's dialog (the message text of UITutorialMessage), a
    /// pointer arrow and the input lock.
    /// </summary>
    public class TutorialWindow : UITutorialMessage
    {
        [SerializeField] private Transform _dialog;
        [SerializeField] private GameObject _mentorLeft;
        [SerializeField] private GameObject _mentorRight;
        [SerializeField] private Transform _arrow;

        public bool IgnoreLockInput { get; private set; }
        public string ArrowAnimation { get; private set; }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void ShowArrow()
        {
            _arrow.gameObject.SetActive(true);
        }

        public void HideArrow()
        {
            _arrow.gameObject.SetActive(false);
        }

        public void HideMentor()
        {
            _dialog.gameObject.SetActive(false);
        }

        public void SetIgnoreLockInput(bool ignore)
        {
            IgnoreLockInput = ignore;
        }

        /// <summary>
        /// Shows the dialog again even after HideMentor. At most one mentor figure is active, and
        /// with showMentor false neither is.
        /// </summary>
        public void SetMentorAlign(EAlign align, bool showMentor)
        {
            _dialog.gameObject.SetActive(true);
            _mentorLeft.SetActive(showMentor && align == EAlign.Left);
            _mentorRight.SetActive(showMentor && align == EAlign.Right);
        }

        public void SetPosition(Vector2 position)
        {
            // The dialog's local z is always reset to 0.
            _dialog.localPosition = new Vector3(position.x, position.y, 0f);
        }

        public void RotateArrow(float degrees)
        {
            // Sets an absolute rotation around z, so calling RotateArrow(90) twice still leaves
            // the arrow at 90 degrees.
            _arrow.localEulerAngles = new Vector3(0f, 0f, degrees);
        }

        public void SetArrowPosition(Vector3 position)
        {
            _arrow.localPosition = position;
        }

        public void AnimateArrow(string animationName)
        {
            ArrowAnimation = animationName;
        }
    }
}
