/*
 * Turns incoming battle event bytes into world updates and dispatcher callbacks for the local
 * player, and writes the battle outcome into player data when the battle ends. Start must run
 * before any spawn or finish event arrives, because it sets the local player id, the player data
 * and the Player whose ammo, consumables and buffs seed the local ship. A spawn for the local id
 * goes into the world at once. Spawns for other ids wait in two dictionaries keyed by player id
 * until the start event adds them to the world as bots or players. Finish, called directly or from
 * the local player's finish event, runs once per Start because it clears the gaming flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Client.Data;
using Common.Models.Data;
using Warship.Models.Data.Awards;
using Warship.Models.State;
using Warship.Runtime;
using Warship.Runtime.Controllers;
using Warship.Runtime.Data.Ship;
using Warship.Runtime.Entity;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Events;
using Warship.Runtime.Events.Start;
using Warship.Runtime.IO;
using SailShips;

namespace Common.Client.Battle
{
    public class BattleController
    {
        public string BattleToken { get; private set; }

        public IClientEventDispatcher Dispatcher { get; private set; }
        public ActionController Actions { get; private set; }
        private readonly HandlerController _handlers;
        private readonly WorldEntity _world;
        /// <summary>
        /// Non-local players from spawn events, held until the start event. A repeated spawn for
        /// the same id replaces the earlier entry.
        /// </summary>
        private readonly Dictionary<int, PlayerEntity> _spawnedPlayers;
        /// <summary>
        /// Spawn positions for the entries in _spawnedPlayers. OnSpawn always writes both
        /// dictionaries together, so OnStart can index this one by any key of the other.
        /// </summary>
        private readonly Dictionary<int, Position> _spawnedPoints;
        private int _myPlayerId = -1;
        /// <summary>
        /// True from Start until Finish. Both Finish and OnFinish return early while it is false,
        /// so results are stored at most once per Start.
        /// </summary>
        private bool _gaming;
        private IPlayerData _playerData;

        private Player _player;

        public BattleController(string battleToken, WorldEntity world, IClientEventDispatcher dispatcher)
        {
            BattleToken = battleToken;
            _world = world;
            Dispatcher = dispatcher;
            Actions = new ActionController(_world, dispatcher);
            _handlers = new HandlerController(_world, Dispatcher);

            // These handlers go into the same code table as the HandlerController's own
            // registrations, so their codes must differ from those.
            _handlers.Register<SpawnEvent>(GameplayEvents.Spawn, OnSpawn);
            _handlers.Register<StartEvent>(GameplayEvents.Start, OnStart);
            _handlers.Register<FinishEvent>(GameplayEvents.FinishEvent, OnFinish);

            _spawnedPlayers = new Dictionary<int, PlayerEntity>();
            _spawnedPoints = new Dictionary<int, Position>();
        }

        private void OnSpawn(BattleEvent data)
        {
            var spawn = (SpawnEvent)data;
            // Firing sectors are loaded from static data at "ships/{ship id}/firingSectors" and
            // overwrite what the event carried. This needs _playerData, so Start must already have
            // run.
            spawn.Data.FiringSectors = _playerData.StaticData.Read<FiringSectors>($"ships/{spawn.Data.Id}/firingSectors");
            PlayerEntity player;
            if (_myPlayerId == spawn.PlayerId)
            {
                // The local ship is built as an ActorEntity from the Player's ammo, consumables
                // and buffs. It is added to the world here instead of waiting for the start event.
                player = new ActorEntity(spawn.Data, _player.Ammo, _player.Consumables, _player.Buffs);
                _world.AddPlayer(_myPlayerId, player, spawn.Position);
            }
            else
            {
                player = new PlayerEntity(spawn.Data);
                if (_spawnedPlayers.ContainsKey(spawn.PlayerId))
                {
                    _spawnedPlayers[spawn.PlayerId] = player;
                    _spawnedPoints[spawn.PlayerId] = spawn.Position;
                }
                else
                {
                    _spawnedPlayers.Add(spawn.PlayerId, player);
                    _spawnedPoints.Add(spawn.PlayerId, spawn.Position);
                }
            }

            // Team and index are set on both branches. The local entity is already in the world at
            // this point, and the others are stored and copied again in OnStart.
            player.Team = spawn.Team;
            player.Index = spawn.Index;
            // Listeners are told about every spawn, local or not, before the battle starts.
            Dispatcher.Spawn(spawn.PlayerId, player, spawn.Index, spawn.Position);
        }

        private void OnStart(BattleEvent data)
        {
            var start = (StartEvent)data;
            // Only non-local spawns are in this dictionary. Each one is rebuilt by makePlayer, with
            // its team and spawn index copied over.
            foreach (var pair in _spawnedPlayers)
            {
                var playerId = pair.Key;
                var spawnedPlayer = pair.Value;
                var player = makePlayer(start.Bots, (byte)playerId, spawnedPlayer);
                player.Team = pair.Value.Team;
                player.Index = pair.Value.Index;
                // The position comes from the matching _spawnedPoints entry written in OnSpawn.
                _world.AddPlayer(playerId, player, _spawnedPoints[playerId]);
            }
            Dispatcher.Start(start.LeftTime, start.Bots);
        }

        private void OnFinish(BattleEvent data)
        {
            // Finish events that arrive after the battle has ended, or that belong to another
            // player, are ignored.
            if (!_gaming)
                return;
            if(data.PlayerId != _myPlayerId)
                return;
            var finish = (FinishEvent)data;
            // The result is stored before listeners hear of the finish.
            Finish(finish.Win);
            Dispatcher.Finish(finish.PlayerId, finish.Win);
        }

        public void Start(int id, IPlayerData playerData)
        {
            _gaming = true;
            _myPlayerId = id;
            _playerData = playerData;
            // The Player is read from the concrete PlayerData. OnSpawn uses its ammo, consumables
            // and buffs for the local actor.
            _player = (_playerData as PlayerData).Player;
        }

        /// <summary>
        /// Only the gameplay Event operation is decoded. Any other code returns null and changes
        /// nothing.
        /// </summary>
        public BattleEvent Execute(byte eventCode, object content)
        {
            switch(eventCode)
            {
                case (byte) GameplayOperations.Event:
                    return ExecuteEvent(content as byte[]);
            }

            return null;
        }

        public BattleEvent ExecuteEvent(byte[] data)
        {
            return _handlers.ExecuteEvent(data);
        }

        public void Finish(bool win = false)
        {
            if (!_gaming)
                return;
            _gaming = false;

            // If the local player never spawned, an empty record is stored with the current ship,
            // mode 0 and blank statistics, and no awards are applied.
            if (_world.Map.GetPlayer(_myPlayerId) == null)
            {
                var empty = new BattleStoreResult
                {
                    Ship = (_playerData as PlayerData).Player.CurrentShip,
                    Mode = 0,
                    Stats = new BattleStatistics(),
                    FinishTime = _playerData.Now
                };
                storeResult(empty);
                return;
            }

            var actor = (ActorEntity)_world.GetPlayer(_myPlayerId);
            // The win flag is written onto the actor's statistics object, which both the award
            // result and the stored record use.
            actor.Statistics.Win = win;
            var result = new BattleResult
            {
                Statistics = actor.Statistics,
                Ammo = actor.Ammo,
                Buffs = actor.Buffs,
                Consumables = actor.Consumables,
                Ship = actor.Ship.Id,
                Mode = App.Match.OverridedMode
            };

            var stored = new BattleStoreResult
            {
                Mode = result.Mode,
                Ship = result.Ship,
                Stats = result.Statistics,
                FinishTime = _playerData.Now
            };
            // Awards are applied before the record is appended to "battleResults".
            BattleAwards.ApplyResult(_playerData, result);
            storeResult(stored);
        }

        private void storeResult(BattleStoreResult stored)
        {
            // The transaction creates the "battleResults" list when it is missing and otherwise
            // appends to it.
            _playerData.Transaction<List<BattleStoreResult>>("battleResults", results =>
            {
                if (results == null)
                    return new List<BattleStoreResult>{stored};
                results.Add(stored);
                return results;
            });
        }

        /// <summary>
        /// With no bot list, every remote player becomes a PlayerEntity. Otherwise the id picks the
        /// type: with bots {3, 5}, id 5 gives a BotEntity and id 4 gives a PlayerEntity. Only the
        /// ship and statistics are carried over, so the caller sets team and index.
        /// </summary>
        private PlayerEntity makePlayer(byte[] bots, byte id, PlayerEntity player)
        {
            PlayerEntity playerEntity;
            if (bots == null)
            {
                playerEntity = new PlayerEntity(player.Ship);
            }
            else
            {
                playerEntity = bots.Contains(id)
                    ? new BotEntity(player.Ship)
                    : new PlayerEntity(player.Ship);
            }

            playerEntity.Statistics = player.Statistics;

            return playerEntity;
        }
    }
}
