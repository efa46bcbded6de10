/*
 * Authenticates with a Google token in four ways: plain login, login together with a device id, a
 * check that a guest account exists, and linking a guest account to the Google account. Each one
 * posts JSON to its own URL. Except for the existence check, a successful reply goes through
 * SaveAuthResponse and fails when it carries no player. Otherwise the caller's callback runs and
 * then InvokeLogin fires. Analytics records only whether tokens are present, not their values.
 */
using System;
using System.Collections.Generic;
using Common.Client.Data;
using Common.Client.Serializers;
using Common.Models.Data;
using Warship.Models.IO;
using GoogleTokenLoginRequest = Warship.Models.IO.GoogleTokenLoginRequest;
using UnityEngine;
using Player = Warship.Models.State.Player;
using Common.Models.Results;
using SailShips;

namespace Common.Client.Controllers
{
    public class GoogleAuthController : AuthController
    {
        private readonly string _checkExistUrl;
        private readonly string _connectGuestUrl;
        /// <summary>
        /// Holds the same URL as loginUrl, and is public and writable.
        /// </summary>
        public string tokenAndAIDUrl;

        public GoogleAuthController(string domain, ICache cache, IHttpConnection connection)
            : base(domain, cache, connection)
        {
            loginUrl = domain + "api/auth/token";
            tokenAndAIDUrl = domain + "api/auth/token";
            _checkExistUrl = domain + "api/auth/check_guest";
            _connectGuestUrl = domain + "api/auth/connect_guest";
        }

        public override void Login(string loginToken, Action<object> onLogin)
        {
            Debug.LogError("LOGIN WITH GOOGLE! Bad!");
            // Only whether a token was supplied is recorded, never the token itself.
            App.Analytics.Event("starting_GoogleAuthController_Login",
                new Dictionary<string, object>
                {
                    {"has_token", !string.IsNullOrEmpty(loginToken)}
                });
            App.Analytics.ForceSend();
            var request = new GoogleTokenLoginRequest
            {
                token = loginToken
            };
            _connection.SendPost(loginUrl, Json.Serialize(request),
                data =>
                {
                    var response = SaveAuthResponse(data);
                    // A null response covers an empty body. A reply without a player also fails,
                    // even though SaveAuthResponse has already stored its tokens.
                    if(response == null || response.player == null)
                    {
                        InvokeFail($"Can`t recieve player data{response}");
                        return;
                    }
                    // The caller's callback runs before the OnLogin event.
                    onLogin?.Invoke(response.player);
                    InvokeLogin();
                }, InvokeFail);
        }
        
        public override void CheckExist(string loginToken, Action<bool> onCheck, Action<string> onError = null)
        {
            App.Analytics.Event("starting_GoogleAuthController_CheckExist",
                new Dictionary<string, object>
                {
                    {"has_token", !string.IsNullOrEmpty(loginToken)}
                });
            App.Analytics.ForceSend();
            // The device id comes from App.DeviceID here, while LoginWithGTokenAndDeviceId takes
            // it from its caller.
            var request = new GTokenAndAndroidId
            {
                token = loginToken, 
                aId = App.DeviceID
            };
            _connection.SendPost(_checkExistUrl, Json.Serialize(request),
                rawData =>
                {
                    // Only the Success flag is passed on. Transport errors go to onError and then
                    // to OnFail through CallError.
                    var result = Json.Deserialize<TransactionResult>(rawData);
                    onCheck?.Invoke(result.Success);
                }, CallError(onError));
        }

        public void LoginWithGTokenAndDeviceId(string loginToken, string androidId, Action<object> onLogin)
        {
            Debug.LogError("LOG WITH DEV & GOOGLE = OK");
            var request = new GTokenAndAndroidId
            {
                aId = androidId, 
                token = loginToken
            };
            _connection.SendPost(tokenAndAIDUrl, Json.Serialize(request),
               data =>
               {
                   var response = SaveAuthResponse(data);
                   if (response == null || response.player == null)
                   {
                       InvokeFail($"Can`t recieve player data{response}");
                       return;
                   }
                   onLogin?.Invoke(response.player);
                   InvokeLogin();
               }, InvokeFail);
        }

        public override void ConnectGuest(string loginToken, bool replace, string accessToken, IPlayerData playerData, Action<IPlayerData> onConnect = null)
        {
            App.Analytics.Event("starting_GoogleAuthController_ConnectGuest",
                new Dictionary<string, object>
                {
                    {"has_access_token", !string.IsNullOrEmpty(accessToken)},
                    { "has_extern_token", !string.IsNullOrEmpty(loginToken)},
                    { "replace", replace}
                });
            App.Analytics.ForceSend();
            // Sends the current access token together with the external token. The replace flag is
            // passed through as given.
            var request = new ConnectRequest
            {
                access_token = accessToken,
                extern_token = loginToken,
                replace = replace
            };
            _connection.SendPost(_connectGuestUrl, Json.Serialize(request),
                rawData =>
                {
                    var response = SaveAuthResponse(rawData);
                    if (response == null || response.player == null)
                    {
                        InvokeFail($"Can`t connect guest data{response}");
                        return;
                    }
                    var player = response.player;
                    // The player data is updated with the returned user before onConnect and
                    // OnLogin run.
                    playerData.SetUser(player);
                    if (onConnect != null)
                    {
                        onConnect(playerData);
                    }
                    InvokeLogin();
                }, InvokeFail);
        }
    }
}
