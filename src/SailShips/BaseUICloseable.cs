using UnityEngine;

namespace SailShips
{
	/// <summary>
	/// A window that is turned on by Show and off by Hide; subclasses bind and unbind their
	/// controls in OnShow and OnHide.
	/// </summary>
	public abstract class BaseUICloseable : MonoBehaviour
	{
		public void Show()
		{
			gameObject.SetActive(true);
			OnShow();
		}

		public void Hide()
		{
			OnHide();
			gameObject.SetActive(false);
		}

		protected abstract void OnShow();

		protected abstract void OnHide();
	}
}
