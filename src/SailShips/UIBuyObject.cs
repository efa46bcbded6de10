/*
 * Base for buy buttons: on Start, Init binds _buyBtn to UIBuyObject_Buy under a per-instance id
 * and calls Buy(null) on click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace SailShips
{
	public abstract class UIBuyObject : MonoBehaviour
	{

		[SerializeField] protected Button _buyBtn;
		[SerializeField] protected bool _waitHandle = true;
		[SerializeField] protected string _codeName;

		protected abstract void Buy(System.Action buyCompleteAction);

		/// <summary>
		/// Shared by all instances; each Init takes the next value, so ids start at 1.
		/// </summary>
		static int _count = 0;

		protected void Start()
		{
			Init();
		}

		protected virtual void Init()
			{
				App.UIManager.Bind(_buyBtn, UIEnums.UIBuyObject_Buy, () =>
				{
					Buy(null);
				}, ++_count, _waitHandle: _waitHandle);
			}

	}
}
