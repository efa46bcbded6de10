/*
 * Exercises the in-game store end to end against a test backend. Boot resets the engine and prefs,
 * and points the client at the ServerFixture through an environment variable. It then starts a
 * Bootstrapper and waits until the purchaser lists two premiums. Helpers build the premium popup,
 * the buy buttons and the free-gold offer as bare GameObjects, wired through Serialized.Set while
 * inactive and then activated. Tests check client player data, the fixture's stored player and
 * analytics counts together, while StoreHost.PayPurchases and AdsHost.NextResult switch the
 * simulated store and ads between declining and paying.
 */
using System.Reflection;
using Common.Models.Results;
using Newtonsoft.Json.Linq;
using SailShips;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Warship.Models.State.Resources;
using Xunit;

/// <summary>
/// Tests here and in TutorialTests share static state such as App and EngineHost, so they sit in
/// one xUnit collection, which keeps them from running in parallel.
/// </summary>
[Collection("Engine")]
public class StoreTests : IClassFixture<ServerFixture>, IDisposable
{
    private readonly ServerFixture _server;

    public StoreTests(ServerFixture server)
    {
        _server = server;
    }

    /// <summary>
    /// Wipes PlayerPrefs after each test, and Save writes the deletion out so the next test does
    /// not start from stale currency or tutorial progress.
    /// </summary>
    public void Dispose()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    private UIRoot Boot()
    {
        EngineHost.Reset();
        // Prefs are cleared before the tutorial is marked finished; in the other order the
        // deletion would erase that mark.
        PlayerPrefs.DeleteAll();
        App.TutorialHandler = null;
        // Set before the Bootstrapper is activated, so the boot sees the fixture's URL.
        Environment.SetEnvironmentVariable("BACKEND_SERVER", _server.Url);
        // The instance is thrown away; only the side effect of assigning CurrentStep matters, so
        // store tests boot past the tutorial.
        new TutorialProgress { CurrentStep = TutorialEnums.Finished };
        var ui = new GameObject("UIRoot").AddComponent<UIRoot>();
        ui.Bank = new GameObject("Bank");
        var boot = new GameObject("Bootstrapper");
        // Created inactive so Bootstrapper's Awake and OnEnable do not run until _uiRoot has been
        // injected; activating it afterwards starts the boot.
        boot.SetActive(false);
        Serialized.Set(boot.AddComponent<Bootstrapper>(), "_uiRoot", ui);
        boot.SetActive(true);
        // Boot is asynchronous; Assert.True fails the test if RunUntil gives up before both
        // premium products have loaded, and the popup test reads its prices from them.
        Assert.True(EngineHost.RunUntil(() => App.Purchaser.Premiums.Count == 2));
        return ui;
    }

    /// <summary>
    /// UI components need a RectTransform, so each helper object is created with one.
    /// </summary>
    private static T Add<T>(string name) where T : Component
    {
        return new GameObject(name, typeof(RectTransform)).AddComponent<T>();
    }

    /// <summary>
    /// Wires every button and label while the object is inactive, so nothing runs against unset
    /// fields; the popup stays hidden until Show. TutorialTests reuses it for the tutorial's shop
    /// steps.
    /// </summary>
    internal static UIPopUpPremium PremiumPopup()
    {
        var go = new GameObject("PopUpPremium");
        go.SetActive(false);
        var popup = go.AddComponent<UIPopUpPremium>();
        popup.buy10DaysPremium = Add<Tapper>("Buy10");
        popup.buy30DaysPremium = Add<Tapper>("Buy30");
        popup.backButton = Add<Button>("Back");
        popup.closeButton = Add<Button>("Close");
        popup._10DaysTxt = Add<Text>("10");
        popup._30DaysTxt = Add<Text>("30");
        popup.percentsSilverAndExp = Add<Text>("Percents");
        popup.buy10DaysPremiumTxt = Add<Text>("Price10");
        popup.buy30DaysPremiumTxt = Add<Text>("Price30");
        return popup;
    }

    /// <summary>
    /// Steps one frame after activation so the button's start-up logic runs; the returned object
    /// lets callers see whether the button hid itself for an unsold product.
    /// </summary>
    internal static GameObject BuyButton(string codeName, out Button button)
    {
        var go = new GameObject("Buy " + codeName);
        go.SetActive(false);
        var buy = go.AddComponent<UIExternalBuyObject>();
        button = Add<Button>("Button");
        Serialized.Set(buy, "_buyBtn", button);
        Serialized.Set(buy, "_codeName", codeName);
        go.SetActive(true);
        EngineHost.Step();
        return go;
    }

    private static int Gold()
    {
        // Gold as the client holds it; ServerPlayer gives the fixture's stored copy, and tests
        // compare both to show a change was persisted.
        return App.Backend.PlayerData.Read<int>("money/gold");
    }

    private static DateTime PremiumEnd()
    {
        return App.Backend.PlayerData.Read<Premium>("premium").End;
    }

    private JObject ServerPlayer()
    {
        // Looks up the fixture's record by the client's player id and returns its stored JSON.
        return _server.Store.Find(a => a.Id == App.Backend.PlayerData.Player.Id).Player;
    }

    private static int Count(string analyticsEvent)
    {
        return AnalyticsHost.Events.Count(e => e.Name == analyticsEvent);
    }

    [Fact]
    public void PremiumPopup_ShowsShopPricesAndReportsOnlyAPaidPurchase()
    {
        Boot();
        var popup = PremiumPopup();
        var go = popup.gameObject;

        popup.Show();
        Assert.Equal("+100% silver and +100% experience in every battle", popup.percentsSilverAndExp.text);
        Assert.Equal("$4.99", popup.buy10DaysPremiumTxt.text);
        Assert.Equal("$9.99", popup.buy30DaysPremiumTxt.text);
        Assert.Equal("10 days ", popup._10DaysTxt.text);
        Assert.Equal("30 days ", popup._30DaysTxt.text);

        // Without PayPurchases the simulated store declines: the popup still closes, but no
        // premium_add is sent and premium stays expired.
        popup.buy10DaysPremium.onClick.Invoke();
        EngineHost.RunFrames(3);
        Assert.False(go.activeSelf);
        Assert.Equal(0, Count("premium_add"));
        Assert.True(PremiumEnd() < DateTime.UtcNow);

        StoreHost.PayPurchases = true;
        // The popup is hidden at this point, so this click must not buy anything even though
        // payments now go through.
        popup.buy10DaysPremium.onClick.Invoke();
        EngineHost.RunFrames(3);
        Assert.Equal(0, Count("premium_add"));
        popup.Show();
        popup.buy30DaysPremium.onClick.Invoke();
        Assert.True(EngineHost.RunUntil(() => Count("premium_add") == 1, 10));
        // 30 days × 24 h = 720, so the event reports the 30-day pack rather than the 10-day one
        // clicked earlier.
        Assert.Equal(720, AnalyticsHost.Events.Single(e => e.Name == "premium_add").Data["hours"]);
        Assert.True(EngineHost.RunUntil(() => PremiumEnd() > DateTime.UtcNow.AddDays(29.9)));
        Assert.InRange((PremiumEnd() - DateTime.UtcNow).TotalDays, 29.9, 30);
        // Client and server must hold the same end time, showing the grant was saved and not only
        // applied locally.
        Assert.Equal(PremiumEnd(), (DateTime)ServerPlayer()["premium"]["end"]);
    }

    [Fact]
    public void BuyButtons_EachBoundWithItsOwnId_BuyOnlyWhenPaid()
    {
        Boot();
        Button gold, premium;
        BuyButton("gold_1", out gold);
        BuyButton("premium_10", out premium);
        var before = Gold();

        // A declined gold purchase leaves gold unchanged on both sides and writes a
        // PaymentDeclined line to the engine log.
        gold.onClick.Invoke();
        EngineHost.RunFrames(3);
        Assert.Equal(before, Gold());
        Assert.Equal(before, (int)ServerPlayer()["money"]["gold"]);
        Assert.Contains(EngineHost.Log, line => line.Contains("PaymentDeclined"));

        StoreHost.PayPurchases = true;
        gold.onClick.Invoke();
        Assert.True(EngineHost.RunUntil(() => Gold() == before + 100));
        TransactionResult result = null;
        // A free-gold reward adds 5 on top of the paid 100, giving before + 105.
        App.Backend.RewardFreeGold(r => result = r);
        Assert.True(EngineHost.RunUntil(() => result != null));
        Assert.Equal(before + 105, Gold());
        Assert.Equal(before + 105, (int)ServerPlayer()["money"]["gold"]);
        // Gold staying at before + 105 shows this premium click did not also trigger the gold_1
        // purchase.
        premium.onClick.Invoke();
        Assert.True(EngineHost.RunUntil(() => PremiumEnd() > DateTime.UtcNow.AddDays(9.9)));
        Assert.Equal(before + 105, Gold());
    }

    [Fact]
    public void FreeGold_TakesGoldUntilTheViewsRunOutAndHides()
    {
        Boot();
        var offer = FreeGold();
        var go = offer.gameObject;
        var before = Gold();

        // Three ad views at 5 gold each bring gold to before + 15, with three change_money events.
        for (var view = 1; view <= 3; view++)
        {
            offer.GetFreeGold();
            Assert.True(EngineHost.RunUntil(() => Count("video_ads_watch") == view));
        }
        Assert.Equal(before + 15, Gold());
        Assert.All(AnalyticsHost.Events.Where(e => e.Name == "video_ads_watch"), e => Assert.Equal(5, e.Data["amount"]));
        Assert.Equal(3, Count("change_money"));
        // Once the views are used up the offer deactivates itself, and it gets up to 600 frames to
        // do so.
        Assert.True(EngineHost.RunUntil(() => !go.activeSelf, 600));
    }

    [Theory]
    [InlineData("no_such_item")]
    [InlineData("brig")]
    public void BuyButton_ForAProductTheStoreDoesNotSell_Hides(string codeName)
    {
        Boot();
        Button button;
        var go = BuyButton(codeName, out button);
        // Neither an unknown id nor brig has store data, so the button deactivates itself during
        // its first frame.
        Assert.False(go.activeSelf);
        Assert.Null(App.Purchaser.GetData(codeName));
    }

    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void FreeGold_WithNoViewsLeft_HidesOnlyWhileTheBankIsOpen(bool bankOpen, bool shown)
    {
        var ui = Boot();
        // Uses up three free-gold rewards through the backend directly, before the offer exists.
        for (var i = 0; i < 3; i++)
        {
            TransactionResult result = null;
            App.Backend.RewardFreeGold(r => result = r);
            Assert.True(EngineHost.RunUntil(() => result != null));
            Assert.True(result.Success);
        }
        ui.Bank.SetActive(bankOpen);
        var go = FreeGold().gameObject;
        // The wait's result is not asserted: with the bank closed the offer must stay shown, so
        // the wait runs out its 200 frames.
        EngineHost.RunUntil(() => !go.activeSelf, 200);
        Assert.Equal(shown, go.activeSelf);
    }

    [Fact]
    public void FreeGold_AdNotWatchedToTheEnd_GivesNothing()
    {
        Boot();
        var offer = FreeGold();
        var go = offer.gameObject;
        var before = Gold();
        // A skipped ad must still be logged, with reward_type no_reward, but pay nothing.
        AdsHost.NextResult = ShowResult.Skipped;

        offer.GetFreeGold();
        Assert.True(EngineHost.RunUntil(() => Count("video_ads_watch") == 1));
        // Extra frames give any delayed reward time to arrive before gold and visibility are
        // checked.
        EngineHost.RunFrames(130);
        Assert.Equal(before, Gold());
        Assert.Equal("no_reward", AnalyticsHost.Events.Single(e => e.Name == "video_ads_watch").Data["reward_type"]);
        Assert.Equal(0, Count("change_money"));
        Assert.True(go.activeSelf);
    }

    /// <summary>
    /// The offer has no injected fields, so activation alone starts it.
    /// </summary>
    private static FreeGoldInBank FreeGold()
    {
        var go = new GameObject("FreeGold");
        go.SetActive(false);
        var offer = go.AddComponent<FreeGoldInBank>();
        go.SetActive(true);
        return offer;
    }
}
