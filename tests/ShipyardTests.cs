/*
 * End-to-end tests of the shipyard window against the in-process game server: queueing builds,
 * countdowns, skipping for gold or a video ad, taking finished ships, level-ups and refused
 * requests. The constructor boots the app through Bootstrapper, then builds a yard whose queue and
 * build slots are filled by reflection, because their serialized fields have no scene to supply
 * them. Tests press buttons through helpers that wait for blockAllUI to clear, then check which
 * parts of each slot are shown and compare player data on the server and the client.
 * ShipyardEndpoints.Clock is moved forward to make builds finish, and Dispose puts it back.
 */
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json.Linq;
using SailShips;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Warship.Rest.Contracts.Responses.Queue;
using Xunit;

[Collection("Engine")]
public class ShipyardTests : IClassFixture<ServerFixture>, IDisposable
{
    /// <summary>
    /// Shown lists the visible parts in this order, so expected strings such as "progress videoAd"
    /// follow it.
    /// </summary>
    private static readonly string[] Parts = { "take", "progress", "inQueue", "set", "videoAd", "corners", "patternImage", "lvlCap" };
    private readonly ServerFixture _server;
    private readonly NewUIShipYard _yard;
    private readonly List<NewShipYardSlot> _queue, _builds;
    private readonly NewShipyardLvlUp _lvlUp;
    private readonly List<UIRewardItem> _items = new List<UIRewardItem>();

    public ShipyardTests(ServerFixture server)
    {
        _server = server;
        EngineHost.Reset();
        // Wipes saved preferences so that login and tutorial state from earlier tests do not carry
        // over.
        PlayerPrefs.DeleteAll();
        Environment.SetEnvironmentVariable("BACKEND_SERVER", server.Url);
        // Marks the tutorial as finished so that it does not take over the window.
        new TutorialProgress { CurrentStep = TutorialEnums.Finished };
        var ui = new GameObject("UI").AddComponent<UIRoot>();
        ui.ShipYardStats = Wire(new GameObject("Stats").AddComponent<ShipYardStats>());
        var boot = new GameObject("Bootstrapper");
        // The object stays inactive until _uiRoot is set, so Bootstrapper's start-up code already
        // sees the field.
        boot.SetActive(false);
        Set(boot.AddComponent<Bootstrapper>(), "_uiRoot", ui);
        boot.SetActive(true);
        // Boot is done once both premium products are loaded; if that never happens, the engine
        // log becomes the failure message.
        Assert.True(EngineHost.RunUntil(() => App.Purchaser.Premiums.Count == 2), string.Join("\n", EngineHost.Log));

        var yard = new GameObject("Yard");
        // The yard also stays inactive until its slot lists and popup are wired in, and activating
        // it starts the load.
        yard.SetActive(false);
        _yard = yard.AddComponent<NewUIShipYard>();
        // There are 4 queue slots and 5 build slots; the server's yard level decides how many of
        // them are open.
        _queue = Slots(yard, 4);
        _builds = Slots(yard, 5);
        _lvlUp = Wire(new GameObject("LvlUp").AddComponent<NewShipyardLvlUp>());
        for (var i = 0; i < 3; i++)
        {
            var item = Wire(new GameObject("Item" + i).AddComponent<UIRewardItem>());
            // The three reward items go under the popup's itemsBox, where the level-up popup looks
            // for them.
            item.transform.SetParent(Get<Transform>(_lvlUp, "itemsBox"));
            _items.Add(item);
        }
        Set(_yard, "queueSlots", _queue);
        Set(_yard, "setSlots", _builds);
        Set(_yard, "lvlUp", _lvlUp);
        yard.SetActive(true);
        // The yard is ready once its static data has arrived and it has unblocked its UI.
        Assert.True(EngineHost.RunUntil(() => _yard.staticResponse != null && !_yard.blockAllUI));
    }

    public void Dispose()
    {
        // Tests move the server clock forward to finish builds, so it is reset here so that the
        // next test starts in real time.
        ShipyardEndpoints.Clock = () => DateTime.UtcNow;
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    // ---- jobs ----

    [Fact]
    public void Yard_LoadsStaticDataAndSyncsSlotsToTheYardLevel()
    {
        Assert.Equal(1, _yard.GetCurrentShipyardLevel());
        Assert.Equal(3, _yard.currentViews);
        Assert.Equal(30, _yard.GetMyPriceForSkip());
        // At level 1 two queue slots are open and two are locked, and the last of them names the
        // level that unlocks it.
        Assert.Equal(new[] { "corners patternImage", "corners patternImage", "corners lvlCap", "corners lvlCap" }, _queue.Select(Shown));
        Assert.Equal("Shipyard level 3 needed", Text(_queue[3], "lvlCap"));
        Assert.Equal(new[] { "set", "set", "corners lvlCap", "corners lvlCap", "corners lvlCap" }, _builds.Select(Shown));
        Assert.Equal(new[] { "Wood", "200" }, new[] { Text(_builds[0], "shipName"), Text(_builds[0], "setPrice") });
        Assert.Equal(new[] { "Sloop", "300", "x3" }, new[] { Text(_builds[1], "shipName"), Text(_builds[1], "setPrice"), Text(_builds[1], "sparePartsCount") });
    }

    [Fact]
    public void SetButton_EnqueuesOnTheServerPaysSilverAndQueuesBehindTheBuildInProgress()
    {
        Press(_builds[0], "set");
        Press(_builds[1], "set");

        // The first build starts at once with a video-ad skip offered, and the second waits behind
        // it.
        Assert.Equal(new[] { "progress videoAd", "inQueue", "corners lvlCap" }, _queue.Take(3).Select(Shown));
        // 200 + 300 silver leaves 500, and both the server record and the client's copy must
        // agree.
        Assert.Equal(500, (int)Player()["money"]["silver"]);
        Assert.Equal(500, App.Backend.PlayerData.Read<int>("money/silver"));
        Assert.Equal(2, ((JArray)Player()["shipyard"]["queue"]).Count);
    }

    [Fact]
    public void Countdown_TicksEachSecondWithAFallingSkipPriceThenResyncsToReady()
    {
        Press(_builds[0], "set");
        // A 10-minute build shows 9:59 after the first second, with a full skip price of 30 gold.
        Assert.Equal("00:09:59", Text(_queue[0], "progressTime"));
        Assert.Equal("30", Text(_queue[0], "goldForSkipProgressTime"));

        EngineHost.RunFrames(300, 1f);
        // After 300 one-second frames, half the time is left and the skip price has halved to 15.
        Assert.Equal("00:04:59", Text(_queue[0], "progressTime"));
        Assert.Equal("15", Text(_queue[0], "goldForSkipProgressTime"));

        // The server clock jumps 11 minutes ahead, past the build's end, so the next resync
        // reports it ready.
        ShipyardEndpoints.Clock = () => DateTime.UtcNow.AddMinutes(11);
        EngineHost.RunFrames(301, 1f);
        Assert.True(EngineHost.RunUntil(() => Shown(_queue[0]) == "take"));
        Assert.Equal("00:00:00", Text(_queue[0], "progressTime"));
    }

    [Fact]
    public void SkipForGold_PaysThePriceForTheTimeLeftAndTakeGivesSpareParts()
    {
        Press(_builds[1], "set");
        // After 30 minutes the Sloop build has half its time left, so the skip costs 15 gold.
        ShipyardEndpoints.Clock = () => DateTime.UtcNow.AddMinutes(30);
        _yard.Sync(null);
        Assert.True(EngineHost.RunUntil(() => !_yard.blockAllUI));
        Assert.Equal("15", Text(_queue[0], "goldForSkipProgressTime"));

        Press(_queue[0], "progress");
        Assert.Equal("take", Shown(_queue[0]));
        var time = Text(_queue[0], "progressTime");
        // This must stay false for 1900 one-second frames: after a skip the countdown no longer
        // ticks and the UI never blocks again.
        Assert.False(EngineHost.RunUntil(() => _yard.blockAllUI || Text(_queue[0], "progressTime") != time, 1900, 1f));
        // 20 starting gold minus the 15-gold skip leaves 5.
        Assert.Equal(5, (int)Player()["money"]["gold"]);
        Assert.Equal(5, App.Backend.PlayerData.Read<int>("money/gold"));

        Press(_queue[0], "take");
        Assert.Equal("corners patternImage", Shown(_queue[0]));
        // Taking the Sloop adds the 3 spare parts shown on its build slot ("x3").
        Assert.Equal(3, (int)Player()["shipyard"]["spareParts"]["0"]);
        Assert.Equal(3, App.Backend.PlayerData.Read<int>("shipyard/spareParts/0"));
    }

    [Theory]
    [InlineData(ShowResult.Finished, "take", 2)]
    [InlineData(ShowResult.Skipped, "progress videoAd", 3)]
    public void SkipForAd_SkipsOnlyForAFinishedVideo(ShowResult result, string shown, int views)
    {
        Press(_builds[0], "set");
        AdsHost.NextResult = result;
        Press(_queue[0], "videoAd");

        Assert.Single(AdsHost.Shown);
        Assert.Equal(shown, Shown(_queue[0]));
        Assert.Equal(views, _yard.currentViews);
        Assert.Equal(views, (int)Player()["shipyard"]["views"]);
    }

    [Fact]
    public void Take_SecondBuildRaisesTheYardLevelOpensASlotAndShowsThePopup()
    {
        Press(_builds[0], "set");
        Press(_builds[1], "set");
        // Two hours ahead, both queued builds are ready, so two takes can follow without waiting.
        ShipyardEndpoints.Clock = () => DateTime.UtcNow.AddHours(2);
        _yard.Sync(null);
        Assert.True(EngineHost.RunUntil(() => !_yard.blockAllUI));
        Press(_queue[0], "take");
        // The first take does not raise the level, so the popup's level text stays empty.
        Assert.Equal("", Text(_lvlUp, "lvlNumber"));
        Press(_queue[0], "take");

        Assert.Equal(2, _yard.GetCurrentShipyardLevel());
        Assert.Equal("2", Text(_lvlUp, "lvlNumber"));
        // The level-2 popup fills two of its three reward items.
        Assert.Equal(new[] { true, true, false }, _items.Select(x => x.gameObject.activeSelf));
        // The new level opens the third build slot and the third queue slot.
        Assert.Equal("set", Shown(_builds[2]));
        Assert.Equal("corners patternImage", Shown(_queue[2]));
    }

    [Fact]
    public void LevelUpPopup_ShowsTheLevelOneItemPerShipAndOneForTheExtraSlots()
    {
        _lvlUp.Init(_yard, 2);
        _lvlUp.OnClickOk();
        Assert.False(_lvlUp.gameObject.activeSelf);
        _lvlUp.Init(_yard, 3);

        Assert.True(_lvlUp.gameObject.activeSelf);
        Assert.Equal("3", Text(_lvlUp, "lvlNumber"));
        // At level 3 the popup lists one item per newly opened ship, then one item for the extra
        // queue slots.
        Assert.Equal(new[] { "Frigate", "Man-of-war", "+1 queue slots" }, _items.Select(x => Text(x, "title")));
    }

    [Fact]
    public void InfoButton_FillsTheStatsPanelAndClickSelectsOnlyThisSlot()
    {
        Press(_builds[1], "info");
        Assert.Equal("Sloop", Text(App.UI.ShipYardStats, "shipName"));
        Assert.Equal("A small, quick ship for scouting and raids.", Text(App.UI.ShipYardStats, "info"));
        Assert.Equal("0", Get<Image>(App.UI.ShipYardStats, "preview").sprite.name);

        Press(_queue[0], "background");
        // Clicking a second slot's background clears the selection on the first one.
        Press(_queue[1], "background");
        Assert.Equal(new[] { false, true, false, false }, _queue.Select(x => x.isSelected));
    }

    // ---- faults ----

    [Fact]
    public void BlockedUI_IgnoresEveryPress()
    {
        Press(_builds[0], "set");
        _yard.blockAllUI = true;
        // Click is used instead of Press here, because Press waits for blockAllUI to clear, which
        // never happens while it is forced on.
        foreach (var button in new[] { "progress", "videoAd", "take" })
            Click(_queue[0], button);
        Click(_builds[1], "set");
        EngineHost.RunFrames(10);

        Assert.Empty(AdsHost.Shown);
        Assert.Single((JArray)Player()["shipyard"]["queue"]);
        // Only the first build got through: no ad was shown, the queue still holds one entry, and
        // all 20 gold remain.
        Assert.Equal(20, (int)Player()["money"]["gold"]);
    }

    [Theory]
    [InlineData(QueueOperationState.Ready, 0, 3, "take")]
    [InlineData(QueueOperationState.InQueue, 0, 3, "inQueue")]
    [InlineData(QueueOperationState.InProgress, 0, 3, "progress videoAd")]
    [InlineData(QueueOperationState.InProgress, 0, 0, "progress")]
    [InlineData(QueueOperationState.Ready, 500, 3, "set")]
    public void Init_ShowsTheServerStateUnlessASetPriceIsGiven(QueueOperationState state, int price, int views, string shown)
    {
        _yard.currentViews = views;
        _queue[0].Init(0, new OperationState { ShipId = 0, State = state }, _yard, price);

        Assert.Equal(shown, Shown(_queue[0]));
        Assert.Equal(price != 0, _queue[0].isTryingFrame);
        Assert.Equal("", Text(_queue[0], "progressTime"));
    }

    [Fact]
    public void Server_RefusesBuildsAboveTheLevelOverAFullQueueAndSkipsWithoutGold()
    {
        // The server refuses this enqueue, and of the three presses that follow, only two fit into
        // the two open queue slots.
        _yard.Enqueue(1);
        Assert.True(EngineHost.RunUntil(() => !_yard.blockAllUI));
        for (var i = 0; i < 3; i++)
            Press(_builds[0], "set");
        // Skipping or dequeuing index -1 is refused, and gold and the queue stay unchanged.
        _yard.SkipForGold(-1);
        Assert.True(EngineHost.RunUntil(() => !_yard.blockAllUI));
        _yard.Dequeue(-1);
        Assert.True(EngineHost.RunUntil(() => !_yard.blockAllUI));

        Assert.Equal(2, ((JArray)Player()["shipyard"]["queue"]).Count);
        // 600 silver is 1000 minus two accepted 200-silver builds; 1000 is the start that leaves
        // 500 after 200 + 300 in the set-button test.
        Assert.Equal(600, (int)Player()["money"]["silver"]);
        Assert.Equal(20, (int)Player()["money"]["gold"]);
        Assert.Equal(new[] { "progress videoAd", "inQueue" }, _queue.Take(2).Select(Shown));
    }

    // ---- scene helpers ----

    private JObject Player()
    {
        // Reads the server's own record of the logged-in player, to compare with the client's
        // PlayerData.
        return _server.Store.Find(a => a.Id == App.Backend.PlayerData.Player.Id).Player;
    }

    private static void Click(Component owner, string button)
    {
        var pressed = Get<Button>(owner, button);
        // Hidden buttons are ignored, as they would be for a player, so pressing a locked part
        // does nothing.
        if (pressed.gameObject.activeInHierarchy)
            pressed.onClick.Invoke();
    }

    private void Press(Component owner, string button)
    {
        Click(owner, button);
        // Server calls are asynchronous, so each press waits until the yard unblocks its UI.
        Assert.True(EngineHost.RunUntil(() => !_yard.blockAllUI));
    }

    private static string Shown(NewShipYardSlot slot)
    {
        // A part can be held as a Component or as a GameObject; the Component cast gives null for
        // a GameObject field, which then falls back to the GameObject read.
        return string.Join(" ", Parts.Where(p => Get<Component>(slot, p) is Component c ? c.gameObject.activeSelf : Get<GameObject>(slot, p).activeSelf));
    }

    private static string Text(Component owner, string field)
    {
        // An unset text counts as empty, so tests can compare against "".
        return Get<Text>(owner, field).text ?? "";
    }

    private static List<NewShipYardSlot> Slots(GameObject yard, int count)
    {
        var slots = new List<NewShipYardSlot>();
        for (var i = 0; i < count; i++)
        {
            var slot = Wire(new GameObject("Slot" + i).AddComponent<NewShipYardSlot>());
            slot.transform.SetParent(yard.transform);
            // The level-cap label starts hidden, so only the yard's level sync can show it.
            Get<Text>(slot, "lvlCap").gameObject.SetActive(false);
            slots.Add(slot);
        }
        return slots;
    }

    /// <summary>Fills every unset serialized field with a new child object holding what the field asks for.</summary>
    private static T Wire<T>(T owner) where T : Component
    {
        // Only fields marked SerializeField that are still null are filled, so values set earlier
        // are kept.
        foreach (var field in Fields(owner.GetType()).Where(f => f.IsDefined(typeof(SerializeField)) && f.GetValue(owner) == null))
        {
            var child = new GameObject(field.Name);
            child.transform.SetParent(owner.transform);
            object value = field.FieldType == typeof(GameObject) ? child
                : field.FieldType == typeof(Transform) ? child.transform
                : field.FieldType == typeof(Sprite) ? new Sprite()
                : (object)child.AddComponent(field.FieldType);
            field.SetValue(owner, value);
        }
        return owner;
    }

    private static IEnumerable<FieldInfo> Fields(Type type)
    {
        // Walks up the base types with DeclaredOnly, so private fields declared in base classes
        // are found too.
        for (; type != null; type = type.BaseType)
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                yield return field;
    }

    private static T Get<T>(object owner, string name) where T : class
    {
        // Gives null when no field has that name or when its value is not a T.
        return Fields(owner.GetType()).FirstOrDefault(f => f.Name == name)?.GetValue(owner) as T;
    }

    private static void Set(object owner, string name, object value)
    {
        // Throws InvalidOperationException when no field has that name.
        Fields(owner.GetType()).First(f => f.Name == name).SetValue(owner, value);
    }
}
