using System.Collections.Generic;
using System.Reflection;
using Common.Client.Controllers;
using SailShips;
using UnityEngine;
using UnityEngine.UI;
using Warship.Models.Builders;
using Warship.Runtime;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Events;
using Warship.Runtime.Events.Start;
using Xunit;

[Collection("Engine")]
public class StartTests : IClassFixture<ServerFixture>
{
    private readonly ServerFixture _server;

    public StartTests(ServerFixture server)
    {
        _server = server;
    }

    private TutorialWindow Boot(string savedLogin = null, int savedStep = 0)
    {
        EngineHost.Reset();
        PlayerPrefs.DeleteAll();
        if (savedLogin != null)
            PlayerPrefs.SetString(AuthController.LoginTokenCacheKey, savedLogin);
        if (savedStep != 0)
            PlayerPrefs.SetString("TUTORIAL_PROGRESS", "{\"current\":" + savedStep + ",\"passed\":[]}");
        PlayerPrefs.Save();
        App.TutorialHandler = null;
        Environment.SetEnvironmentVariable("BACKEND_SERVER", _server.Url);
        var ui = new GameObject("UIRoot").AddComponent<UIRoot>();
        var windowObject = new GameObject("TutorialWindow");
        windowObject.SetActive(false);
        var window = windowObject.AddComponent<TutorialWindow>();
        Fill(window, "_descriptionTextMessage", new GameObject("Text").AddComponent<Text>());
        Fill(window, "_dialog", new GameObject("Dialog").transform);
        Fill(window, "_mentorLeft", new GameObject("MentorLeft"));
        Fill(window, "_mentorRight", new GameObject("MentorRight"));
        Fill(window, "_arrow", new GameObject("Arrow").transform);
        ui.TutorialWindow = window;
        var boot = new GameObject("Bootstrapper");
        boot.SetActive(false);
        Fill(boot.AddComponent<Bootstrapper>(), "_uiRoot", ui);
        boot.SetActive(true);
        Assert.True(EngineHost.RunUntil(() => App.TutorialHandler != null && App.TutorialHandler.IsActive));
        return window;
    }

    private static void Fill(object target, string field, object value)
    {
        var type = target.GetType();
        while (type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic) == null)
            type = type.BaseType;
        type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    [Theory]
    [InlineData(null, 0, TutorialEnums.step_1)]
    [InlineData("refused-by-the-server", 0, TutorialEnums.step_1)]
    [InlineData(null, 24, TutorialEnums.step_21)]
    public void Start_LogsInAsGuestLoadsDataSetsPlayerAndShowsTutorialWhereItWasLeft(string savedLogin, int savedStep, TutorialEnums shown)
    {
        var window = Boot(savedLogin, savedStep);

        Assert.Same(window, App.UI.TutorialWindow);
        Assert.False(string.IsNullOrEmpty(App.Backend.PlayerData.Player.Id));
        Assert.NotNull(App.Backend.Awards.FreeGold.Reward);
        Assert.True(App.Backend.GetDispersion(CannonballType.Normal) > 0);
        Assert.Equal(shown, App.TutorialProgress.CurrentStep);
        Assert.True(EngineHost.RunUntil(() => window.gameObject.activeSelf));
        Assert.Equal(savedStep == 24, App.Net.Battle != null);
        Assert.Equal(App.DeviceID, PlayerPrefs.GetString("device_id", ""));
    }

    [Fact]
    public void GoToBattle_FeedsPhotonEventsToTheBattleAndStoresTheResult()
    {
        Boot();
        var player = App.Backend.PlayerData;
        App.GoToBattle(2);
        Assert.True(EngineHost.RunUntil(() => App.Net.Battle != null));
        Assert.Equal(2, App.Match.OverridedMode);

        var me = (byte) PhotonNetwork.player.ID;
        var ship = BattleEntityBuilder.MakeShipEntity(player, player.Player.CurrentShip);
        Deliver(new SpawnEvent { PlayerId = me, Team = Team.Blue, Position = new Position(), Data = ship });
        Deliver(new SpawnEvent { PlayerId = 2, Team = Team.Red, Position = new Position(), Data = ship });
        Deliver(new StartEvent { LeftTime = 300 });
        Assert.True(App.PlayersHolder.AreEnemies(me, 2));
        App.Net.Dispatcher.Shoot(me, Broadside.Left, CannonballType.Normal);
        Assert.True(PhotonHost.Sent[0].Reliable);
        Deliver(new FinishEvent { PlayerId = me, Win = true });

        Assert.Null(App.Net.Battle);
        Assert.False(PhotonNetwork.inRoom);
        var results = player.Read<List<object>>("battleResults");
        Assert.Single(results);
    }

    private static void Deliver(BattleEvent ev)
    {
        PhotonHost.DeliverEvent((byte) GameplayOperations.Event, ev.Serialize());
    }

    [Theory]
    [InlineData(-10f, 350f)]
    [InlineData(-370f, 350f)]
    [InlineData(370f, 10f)]
    [InlineData(90f, 90f)]
    public void ClampAngle_WrapsIntoAFullTurn(float angle, float expected)
    {
        Assert.Equal(expected, Utils.ClampAngle(angle), 3);
    }

    [Fact]
    public void TimeSpanStr_ReusesTheSharedBufferFromScratch()
    {
        Assert.Equal("2:05", Utils.TimeSpanStr(new TimeSpan(1, 2, 5)));
        Assert.Equal("10:30", Utils.TimeSpanStr(new TimeSpan(0, 10, 30)));
    }
}
