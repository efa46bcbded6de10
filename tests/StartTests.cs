/*
 * Tests for app start-up and battle flow against the in-process game server, with Photon events
 * delivered through PhotonHost. Boot resets the engine and preferences, optionally seeds a saved
 * login token and tutorial step, wires a tutorial window into the UI root, and waits until
 * Bootstrapper has created the tutorial handler. EnterBattle then starts a mode-2 battle and
 * spawns the local player and an enemy, and Deliver feeds serialized battle events in as if they
 * came from the room. The battle tests check what is sent, the analytics ping report and the saved
 * accuracy.
 */
using System.Collections.Generic;
using System.Reflection;
using Assets.Pirates.Scripts.Statistics;
using Common.Client.Controllers;
using SailShips;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Warship.Models.Builders;
using Warship.Runtime;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Events;
using Warship.Runtime.Events.Start;
using Warship.Runtime.Operations;
using Xunit;

[Collection("Engine")]
public class StartTests : IClassFixture<ServerFixture>
{
    private readonly ServerFixture _server;

    public StartTests(ServerFixture server)
    {
        _server = server;
    }

    /// <summary>
    /// Kept internal static so that other test classes can boot the app the same way.
    /// </summary>
    internal static TutorialWindow Boot(string server, string savedLogin = null, int savedStep = 0)
    {
        EngineHost.Reset();
        PlayerPrefs.DeleteAll();
        if (savedLogin != null)
            PlayerPrefs.SetString(AuthController.LoginTokenCacheKey, savedLogin);
        if (savedStep != 0)
            PlayerPrefs.SetString("TUTORIAL_PROGRESS", "{\"current\":" + savedStep + ",\"passed\":[]}");
        PlayerPrefs.Save();
        // Cleared so that the wait below only ends once this boot has created a new handler.
        App.TutorialHandler = null;
        Environment.SetEnvironmentVariable("BACKEND_SERVER", server);
        var ui = new GameObject("UIRoot").AddComponent<UIRoot>();
        var windowObject = new GameObject("TutorialWindow");
        windowObject.SetActive(false);
        var window = windowObject.AddComponent<TutorialWindow>();
        Serialized.Set(window, "_descriptionTextMessage", new GameObject("Text").AddComponent<Text>());
        Serialized.Set(window, "_dialog", new GameObject("Dialog").transform);
        Serialized.Set(window, "_mentorLeft", new GameObject("MentorLeft"));
        Serialized.Set(window, "_mentorRight", new GameObject("MentorRight"));
        Serialized.Set(window, "_arrow", new GameObject("Arrow").transform);
        ui.TutorialWindow = window;
        var boot = new GameObject("Bootstrapper");
        boot.SetActive(false);
        Serialized.Set(boot.AddComponent<Bootstrapper>(), "_uiRoot", ui);
        boot.SetActive(true);
        // Boot is done once Bootstrapper has created the tutorial handler.
        Assert.True(EngineHost.RunUntil(() => App.TutorialHandler != null));
        return window;
    }

    [Theory]
    [InlineData(null, 0, TutorialEnums.step_1)]
    [InlineData("refused-by-the-server", 0, TutorialEnums.step_1)]
    [InlineData(null, 24, TutorialEnums.step_21)]
    [InlineData(null, 77, TutorialEnums.Finished)]
    public void Start_LogsInAsGuestLoadsDataSetsPlayerAndShowsTutorialWhereItWasLeft(string savedLogin, int savedStep, TutorialEnums shown)
    {
        var window = Boot(_server.Url, savedLogin, savedStep);

        Assert.Same(window, App.UI.TutorialWindow);
        // The battle token begins with the player's id and a dot.
        Assert.StartsWith(App.Backend.PlayerData.Player.Id + ".", App.Backend.BattleToken);
        Assert.NotNull(App.Backend.Awards.FreeGold.Reward);
        Assert.True(App.Backend.GetDispersion(CannonballType.Normal) > 0);
        Assert.Equal(shown, App.TutorialProgress.CurrentStep);
        // The tutorial window only opens when the tutorial is not finished.
        Assert.Equal(shown != TutorialEnums.Finished, EngineHost.RunUntil(() => window.gameObject.activeSelf));
        Assert.Equal(savedStep == 24, App.Net.Battle != null);
        Assert.Equal(App.DeviceID, PlayerPrefs.GetString("device_id", ""));
    }

    private byte EnterBattle()
    {
        var player = App.Backend.PlayerData;
        // Mode 2 is what the match then reports as OverridedMode.
        App.GoToBattle(2);
        Assert.True(EngineHost.RunUntil(() => App.Net.Battle != null));
        var me = (byte) PhotonNetwork.player.ID;
        var ship = BattleEntityBuilder.MakeShipEntity(player, player.Player.CurrentShip);
        Deliver(new SpawnEvent { PlayerId = me, Team = Team.Blue, Position = new Position(), Data = ship });
        // The enemy reuses the local ship's data, on the red team against the local blue one.
        Deliver(new SpawnEvent { PlayerId = 2, Team = Team.Red, Position = new Position(), Data = ship });
        Deliver(new StartEvent { LeftTime = 300 });
        return me;
    }

    [Fact]
    public void GoToBattle_FeedsPhotonEventsToTheBattleAndStoresTheResult()
    {
        Boot(_server.Url);
        var me = EnterBattle();
        Assert.Equal(2, App.Match.OverridedMode);
        Assert.True(App.PlayersHolder.AreEnemies(me, 2));
        var entered = new EnteredOperation();
        // Exactly one Enter operation was sent, and it carries the player's id and battle token.
        entered.Deserialize((byte[]) Assert.Single(PhotonHost.Sent, s => s.Code == (byte) OperationCode.Enter).Content);
        Assert.Equal((me, App.Backend.BattleToken), (entered.PlayerId, entered.BattleToken));
        App.Net.Dispatcher.Shoot(me, Broadside.Left, CannonballType.Normal);
        // The shot is the second message sent after Enter, and it must go out reliably.
        Assert.True(PhotonHost.Sent[1].Reliable);
        var dst = new Vector3(100, 0, 0);
        // At a range of 100, a dispersed shot lands within 100 times the dispersion factor of its
        // target.
        Assert.True((Utils.DispersePoint(Vector3.zero, dst, CannonballType.Normal) - dst).magnitude <= 100 * App.Backend.GetDispersion(CannonballType.Normal));
        Deliver(new FinishEvent { PlayerId = me, Win = true });

        // A finish event for the local player ends the battle, leaves the room and saves one
        // result.
        Assert.Null(App.Net.Battle);
        Assert.False(PhotonNetwork.inRoom);
        var results = App.Backend.PlayerData.Read<List<object>>("battleResults");
        Assert.Single(results);
    }

    [Fact]
    public void Battle_SendsPingBucketsToAnalyticsEvery10SecondsAtTheFinish()
    {
        Boot(_server.Url);
        PhotonHost.Ping = 40;
        var me = EnterBattle();
        PhotonHost.Ping = 120;
        // Starts from a ping of 40, sampled when the battle begins; 120 is never sampled because
        // the 10-second mark has not yet passed.
        EngineHost.Step(9);
        PhotonHost.Ping = 600;
        // Crossing the 10- and 20-second marks at a ping of 600 adds two samples in the 500+
        // bucket.
        EngineHost.Step(1.5f);
        EngineHost.Step(10);
        AnalyticsHost.Events.Clear();
        Deliver(new FinishEvent { PlayerId = me, Win = true });

        var ping = Assert.Single(AnalyticsHost.Events, e => e.Name == "PhotonNetwork.Ping");
        Assert.Equal(new Dictionary<string, object>
        {
            {"average_ping", 413}, {"0-50", 1}, {"50-150", 0}, {"150-250", 0}, {"250-500", 0}, {"500+", 2}
        }, ping.Data);
    }

    [Fact]
    public void Battle_AddsThePlayersShotsAndHitsToTheSavedAccuracy()
    {
        Boot(_server.Url);
        var me = EnterBattle();
        Assert.True(App.Net.Battle.Actions.Shoot(me, Broadside.Left, CannonballType.Normal));
        Assert.True(App.Net.Battle.Actions.Shoot(me, Broadside.Right, CannonballType.Normal));
        App.Net.Battle.Actions.Hit(me, 2, PartType.Hull, 50, CannonballType.Normal);
        Deliver(new FinishEvent { PlayerId = me, Win = true });
        // Two shots and one hit give 0.5, read back from a fresh PlayerAccuracy.
        Assert.Equal(0.5, new PlayerAccuracy().Accuracy);

        EnterBattle();
        Deliver(new FinishEvent { PlayerId = me, Win = false });
        // A battle without shots leaves the saved accuracy unchanged.
        Assert.Equal(0.5, new PlayerAccuracy().Accuracy);
    }

    [Fact]
    public void Accuracy_KeepsTheLast50BattlesWithShots()
    {
        EngineHost.Reset();
        PlayerPrefs.DeleteAll();
        var accuracy = new PlayerAccuracy();
        for (int i = 0; i < 50; i++)
        {
            accuracy.AddShoot();
            accuracy.AddHit();
            accuracy.OnBattleFinished();
        }
        accuracy.AddShoot();
        // This battle has one miss; the next one has no shots and is not counted.
        accuracy.OnBattleFinished();
        accuracy.OnBattleFinished();

        // Only the last 50 battles with shots count: 49 perfect battles plus one miss give 49 / 50
        // = 0.98.
        Assert.Equal(0.98, new PlayerAccuracy().Accuracy, 6);
    }

    internal static void Deliver(BattleEvent ev)
    {
        // Wraps the serialized event in a Photon event with the gameplay Event code, as if the
        // room had sent it.
        PhotonHost.DeliverEvent((byte) GameplayOperations.Event, ev.Serialize());
    }
}
