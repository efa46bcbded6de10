/*
 * Buy button for a real-money product. Init resolves _codeName through App.Purchaser before
 * binding, and Buy hands the product to App.BuyController.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace SailShips
{
	public class UIExternalBuyObject : UIBuyObject
	{
		protected Localization _localization;
		protected ProductData _product;

		protected override void Init()
		{
			_localization = Boot.Localization;
			_product = App.Purchaser.GetData(_codeName);

			// A missing product hides the object and throws before base Init, so the button is
			// never bound.
			if (_product == null)
			{
				gameObject.SetActive(false);
				throw new Exception("Product " + _codeName + " not found in Purchaser. I'm Game object by name : " + gameObject.name);
			}
			base.Init();
		}

		protected override void Buy(Action buyCompleteAction)
		{
			App.BuyController.BuyProductForReal(_product);
		}
	}
}
