/*
 * Connects the client to the game server. It logs in as a guest, loads every static data
 * collection into a CommonData, binds the player and fetches a battle token, then calls onReady.
 * Auth and API share one HttpConnection and PrefsCache, and PlayerData works through the same API
 * and static data. Start must complete before PlayerData.Player, BattleToken, Awards or Modes are
 * used, since they rest on data loaded during login.
 */
using System;
using System.Collections.Generic;
using Common.Client.Controllers;
using Common.Client.Data;
using Common.Models.Data;
using Common.Models.Results;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Warship.Models.Data.Awards;
using Warship.Runtime.Data;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Utils;

namespace SailShips
{
    public class Backend
    {
        public ApiController _api;

        private readonly IAuthController _auth;
        private readonly ICache _cache;
        private readonly CommonData _staticData;

        public PlayerData PlayerData { get; private set; }
        public ICommonData StaticData => _staticData;
        /// <summary>
        /// Awards and Modes are read from static data on each access, so they are only meaningful
        /// after loading completes.
        /// </summary>
        public AwardsData Awards => _staticData.Read<AwardsData>("awards");
        public Dictionary<int, WarshipBattleModeData> Modes => _staticData.Read<Dictionary<int, WarshipBattleModeData>>("battle_modes");
        public string BattleToken { get; private set; }

        public Backend(string server)
        {
            var connection = new HttpConnection();
            _cache = new PrefsCache();
            _auth = new UniversalAuthController(server, _cache, connection);
            _api = new ApiController(server, connection, _auth);
            _staticData = new CommonData();
            PlayerData = new PlayerData(_api, _auth, _staticData, new Tops());
        }

        /// <summary>
        /// A refused login is retried once: the first failure clears the saved credentials and logs
        /// in again, and a second failure goes to onError. Errors handed to LoadAll and
        /// GetServiceTokens go straight to onError without a retry.
        /// </summary>
        public void Start(Action onReady, Action<string> onError)
        {
            // Captured by the handler below, so the flag survives across both login attempts.
            var retried = false;
            _auth.OnFail += error =>
            {
                if (retried)
                {
                    onError(error);
                    return;
                }
                retried = true;
                Debug.LogWarning($"Backend: saved login refused ({error}), registering a new guest");
                _auth.Clear();
                Login(onReady, onError);
            };
            Login(onReady, onError);
        }

        private void Login(Action onReady, Action<string> onError)
        {
            _auth.Login(null, player =>
            {
                Debug.Log("Backend: logged in as guest");
                // The steps run in sequence. Static data must be complete before SetUser, and the
                // battle token comes last, so onReady sees a fully prepared backend.
                _api.LoadAll(_cache,
                    count => Debug.Log($"Backend: loading {count} static collections"),
                    (name, data) => _staticData.Add(name, data),
                    () =>
                    {
                        Debug.Log("Backend: static data loaded");
                        PlayerData.SetUser(player);
                        Debug.Log($"Backend: player {PlayerData.Player.Id} set");
                        _api.GetServiceTokens(tokens =>
                        {
                            BattleToken = tokens.Token;
                            onReady();
                        }, onError);
                    }, onError);
            });
        }

        public void RewardFreeGold(Action<TransactionResult> onResult)
        {
            PlayerData.Commands.Send("free_gold", new Dictionary<string, object>(), onResult);
        }

        public float GetDispersion(CannonballType type)
        {
            // The type's dispersion is looked up in the cannonball_types collection, and the
            // helper's result is narrowed to float.
            return (float) CannonballHelper.GetDispersion(_staticData.Read<CannonballTypes>("cannonball_types"), type);
        }
    }
}
