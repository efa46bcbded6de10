/*
 * Joins a Photon room and runs a battle inside it. GoToBattle stores the mode and sets a joining
 * flag, then connects, joins a random room or starts at once, depending on the connection state.
 * Photon callbacks carry on from there until OnJoinedRoom starts the battle. Battle events go out
 * through Send and come back through OnEvent into the BattleController. The battle ends on its
 * finish event, a disconnect or a connection failure, which returns the UI to the main state and
 * leaves the room if the client is still in one.
 */
using System;
using Assets.Pirates.Scripts.Analytics;
using Assets.Pirates.Scripts.Statistics;
using Common.Client.Battle;
using UnityEngine;
using Warship.Models.Builders;
using Warship.Runtime.Entity;
using Warship.Runtime.Events;
using Warship.Runtime.Operations;

namespace SailShips
{
    public class Net
    {
        private const string GameVersion = "1.0";

        public event EventHandler DisconnectedFromPhoton;
        public event EventHandler<EventArgsGeneric<DisconnectCause>> FailedToConnectToPhoton;
        public event EventHandler<EventArgsGeneric<DisconnectCause>> ConnectionFail;

        public BattleController Battle { get; private set; }
        public EventDispatcher Dispatcher { get; private set; }

        private readonly BattlePingAnalytics _pingAnalytics = new BattlePingAnalytics();
        private readonly PlayerAccuracy _accuracy = new PlayerAccuracy();
        /// <summary>
        /// True from GoToBattle until a room is joined or the connection drops. The connect and
        /// join callbacks act only while it is set, so a connection made without a join request
        /// starts no battle.
        /// </summary>
        private bool _joining;

        public Net()
        {
            PhotonNetwork.OnConnectedToMaster += OnConnectedToMaster;
            PhotonNetwork.OnJoinedRoom += OnJoinedRoom;
            PhotonNetwork.OnDisconnectedFromPhoton += OnDisconnected;
            PhotonNetwork.OnFailedToConnectToPhoton += OnFailedToConnect;
            PhotonNetwork.OnConnectionFail += OnConnectionFail;
            PhotonNetwork.OnEventCall += OnEvent;
        }

        public int GetPing()
        {
            return PhotonNetwork.GetPing();
        }

        public void GoToBattle(int mode)
        {
            App.Match.OverridedMode = mode;
            _joining = true;
            // Already in a room, the battle starts immediately. Connected without a room, a random
            // room is joined. Otherwise the client connects first, and OnConnectedToMaster then
            // does the join.
            if (PhotonNetwork.inRoom)
                OnJoinedRoom();
            else if (PhotonNetwork.connected)
                PhotonNetwork.JoinRandomRoom();
            else
                PhotonNetwork.ConnectUsingSettings(GameVersion);
        }

        private void OnConnectedToMaster()
        {
            if (_joining)
                PhotonNetwork.JoinRandomRoom();
        }

        private void OnJoinedRoom()
        {
            if (!_joining)
                return;
            // Cleared before starting, so a repeated room callback does not start a second battle.
            _joining = false;
            StartBattle();
        }

        private void StartBattle()
        {
            var mode = App.Match.OverridedMode;
            // The map is chosen before the world is built, and the battle data depends on the mode
            // and the map together.
            var data = BattleEntityBuilder.MakeBattleData(App.Backend.StaticData, (int) ChooseMap(), mode);
            var world = new WorldEntity(data.Consumables, data.Cannonballs);
            Dispatcher = new EventDispatcher(Send);
            // Each spawned player's team is recorded for PlayersHolder.AreEnemies. The holder is
            // cleared below, before the controller starts.
            Dispatcher.OnSpawnPlayer += (id, player, index, position) => App.PlayersHolder.SetTeam(id, player.Team);
            Dispatcher.OnFinish += (id, win) => EndBattle();
            App.PlayersHolder.Clear();
            if (App.UI != null)
                App.UI.State = UIRoot.UIState.Battle;
            Battle = new BattleController(App.Backend.BattleToken, world, Dispatcher);
            Battle.Start(PhotonNetwork.player.ID, App.Backend.PlayerData);
            // The local player announces entering the battle with the controller's token, using
            // the Photon player id narrowed to a byte.
            Battle.Actions.Entered((byte) PhotonNetwork.player.ID, Battle.BattleToken);
            _pingAnalytics.BattleStarted();
            Debug.Log($"Net: battle started, mode {mode}, map {data.Map?.Name}");
        }

        private static MapsBattle ChooseMap()
        {
            var tutorial = App.TutorialHandler;
            // An active tutorial picks its own map unless it reports Count, which stands for no
            // map. Otherwise a map is drawn at random.
            if (tutorial != null && tutorial.IsActive && tutorial.MapBattle != MapsBattle.Count)
                return tutorial.MapBattle;
            // Random.Range on ints excludes the upper bound, so with Archipelago = 1 and Count = 2
            // the result is always Archipelago.
            return (MapsBattle) UnityEngine.Random.Range((int) MapsBattle.Archipelago, (int) MapsBattle.Count);
        }

        private void Send(byte code, IBattleEvent ev)
        {
            var battleEvent = ev as BattleEvent;
            // A BattleEvent supplies its own code, and anything else is taken as an Operation.
            // That code selects the delivery settings used below.
            var subCode = battleEvent != null ? (short) battleEvent.EventCode : ((Operation) ev).EventCode;
            // Shots and hits are counted for accuracy before the event is sent.
            if (battleEvent is ShootEvent)
                _accuracy.AddShoot();
            else if (battleEvent is HitEvent)
                _accuracy.AddHit();
            PhotonNetwork.RaiseEvent(code, ev.Serialize(), BattleEvent.GetReliableSettings(subCode), null);
        }

        private void OnEvent(byte eventCode, object content, int senderId)
        {
            // Events that arrive outside a battle are dropped.
            if (Battle != null)
                Battle.Execute(eventCode, content);
        }

        private void EndBattle()
        {
            if (Battle == null)
                return;
            // Battle is cleared before Finish, so an end request raised during Finish returns at
            // the null check instead of ending the battle twice.
            var battle = Battle;
            Battle = null;
            battle.Finish();
            if (App.UI != null)
                App.UI.State = UIRoot.UIState.Main;
            _pingAnalytics.BattleFinished();
            _accuracy.OnBattleFinished();
            Debug.Log("Net: battle finished");
            if (PhotonNetwork.inRoom)
                PhotonNetwork.LeaveRoom();
        }

        private void OnDisconnected()
        {
            // A disconnect also cancels any pending join, so a later reconnect does not start a
            // battle on its own.
            _joining = false;
            EndBattle();
            DisconnectedFromPhoton.SafeRaise(this, EventArgs.Empty);
        }

        private void OnFailedToConnect(DisconnectCause cause)
        {
            _joining = false;
            FailedToConnectToPhoton.SafeRaise(this, new EventArgsGeneric<DisconnectCause>(cause));
        }

        private void OnConnectionFail(DisconnectCause cause)
        {
            EndBattle();
            ConnectionFail.SafeRaise(this, new EventArgsGeneric<DisconnectCause>(cause));
        }
    }
}
