/*
 * Premium-purchase popup with two offers, taken from the first two entries of the purchaser's
 * premium list. On show it reloads its localized strings, fills in the bonus percentages, prices
 * and durations, and binds its four buttons. On hide it unbinds them. Either buy button stores the
 * chosen product, starts the purchase and hides the popup at once; the success callback then
 * reports the premium length to analytics. The localization handler is added in Start and removed
 * in OnDestroy.
 */
using SailShips;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class UIPopUpPremium : BaseUICloseable
{
	[Header("Buttons")]
	public Tapper buy10DaysPremium;
	public Tapper buy30DaysPremium;
	public Button backButton;
	public Button closeButton;
	[Header("Text Fields")]
    public Text _10DaysTxt;
    public Text _30DaysTxt;
	[Space(5f)]
	public Text percentsSilverAndExp;
	[Space(5f)]
	public Text buy10DaysPremiumTxt;
	public Text buy30DaysPremiumTxt;
	private int silverRate;
	private int expRate;

    private string _daysLoc;

    private string _statsLoc;

	/// <summary>
	/// Holds the product of whichever buy button was pressed last. BuySuccess reads it, so a second
	/// purchase started before the first callback arrives makes the first callback report the
	/// second product.
	/// </summary>
	private ProductData productData;

	private void Start()
	{
		Boot.Localization.OnChanged += UpdateLocalization;
	}

	private void OnDestroy()
	{
		Boot.Localization.OnChanged -= UpdateLocalization;
	}
	protected override void OnShow()
	{
		// Must come before UpdateTxtFunc, which formats its texts with the strings loaded here.
		UpdateLocalization();
		UpdateTxtFunc();
		App.UIManager.Bind(backButton, UIEnums.UIPopUpPremium_BackButton, Hide);
		App.UIManager.Bind(closeButton, UIEnums.UIPopUpPremium_CloseButton, Hide);
		App.UIManager.Bind(buy10DaysPremium, UIEnums.UIPopUpPremium_Buy10DaysPremium, Buy10premiumFunc);
		App.UIManager.Bind(buy30DaysPremium, UIEnums.UIPopUpPremium_Buy30DaysPremium, Buy30premiumFunc);
	}

    private void UpdateLocalization()
    {
        // This only refreshes the cached strings. The visible texts change on the next show.
        _daysLoc = Boot.Localization.Get("popup_premium_time");
        _statsLoc = Boot.Localization.Get("popup_premium_stats");
    }

    protected override void OnHide()
    {
        App.UIManager.UnBind(UIEnums.UIPopUpPremium_BackButton);
        App.UIManager.UnBind(UIEnums.UIPopUpPremium_CloseButton);
        App.UIManager.UnBind(UIEnums.UIPopUpPremium_Buy10DaysPremium);
        App.UIManager.UnBind(UIEnums.UIPopUpPremium_Buy30DaysPremium);
	}

	private void Buy10premiumFunc()
	{
		// Index 0 is the shorter offer and index 1 the longer one, matching the text fields set in
		// UpdateTxtFunc. Premiums needs at least two entries.
		productData = App.Purchaser.Premiums[0];
		App.Purchaser.Buy(productData, BuySuccess);
		Hide();
	}

	private void BuySuccess()
	{
		// Analytics receives the reward's Value divided by 60. The cast requires the product's
		// reward to be a PremiumReward.
		AnalyticsData.PremiumAdd(((Warship.Models.Rewards.PremiumReward) productData.item.Reward).Value / 60);
		
	}

	private void Buy30premiumFunc()
	{
		productData = App.Purchaser.Premiums[1];
		App.Purchaser.Buy(productData, BuySuccess);
		Hide();
	}

	private void UpdateTxtFunc()
	{
		var bonusPremium = Common.Client.Extension.RewardHelper.GetBonusForPremium(App.Backend.Modes[(int) BattleModes.Casual]);
		// Turns bonus multipliers into whole percents: 0.25 gives 25. The int cast truncates, so
		// 0.259 also gives 25.
		silverRate = (int)(bonusPremium.Silver * 100);
		expRate = (int) (bonusPremium.Experience * 100);
		percentsSilverAndExp.text = string.Format(_statsLoc, silverRate,expRate);
		buy10DaysPremiumTxt.text = App.Purchaser.Premiums[0].localizedPriceString;
		buy30DaysPremiumTxt.text = App.Purchaser.Premiums[1].localizedPriceString;
		// The period is divided by 86400 seconds per day, so 864000 shows as 10 days. The text
		// keeps a trailing space.
		_10DaysTxt.text = $"{App.Purchaser.Premiums[0].GetPeriod() / 86400} {_daysLoc} ";
		_30DaysTxt.text = $"{App.Purchaser.Premiums[1].GetPeriod() / 86400} {_daysLoc} ";
	}
}
