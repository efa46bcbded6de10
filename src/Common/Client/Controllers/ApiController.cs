/*
 * Wraps the game server's HTTP API for the client: each method builds a URL from the domain given
 * to the constructor, sends it through the injected connection and, for player-scoped calls, adds
 * the authorization header read from the auth controller at the moment of the call. Replies are
 * deserialized from JSON and handed to the caller's callback; GetData and GetStatus parse on a
 * background thread and return to the main thread through UniRx. Request failures go through
 * CallError, which logs and raises OnError alongside the caller's own error callback. LoadAll
 * hands the whole versioned static-data download to a new DataLoader on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Client.IO;
using Common.Client.Serializers;
using Common.Models;
using Common.Models.Data;
using Common.Models.Results;
using Common.Models.Top;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UniRx;
using UnityEngine;
using Warship.Models.Data;
using Warship.Models.IO;

namespace Common.Client.Controllers
{
    // Класс для связи с сервером
    public class ApiController
    {
        // Сервер
        private readonly string _domain;
        // Url для получения JSON-данных игрока
        private readonly string _playerUrl;
        //Url для получения действий над игроком
        private readonly string _actionsUrl;

        /// <summary>
        /// Single-action endpoint used by both PostAction and PostActionSync; it differs from
        /// _actionsUrl only by the trailing "s".
        /// </summary>
        private readonly string actionUrl;
        // Url для выполнения команд над игроком
        private readonly string _commandUrl;
        /// <summary>
        /// Endpoint used only by GetServiceTokens.
        /// </summary>
        private readonly string _serviceTokenUrl;

        // Обработчик соединения
        private readonly IHttpConnection _connection;
        // Объект авторизации текущего игрока на сервре
        private readonly IAuthController _auth;
        
        
        public string PlayerUrl => _playerUrl;
        
        /// <summary>
        /// Срабатывает при получении внутренней ошибки с сервера
        /// </summary>
        public event Action<string> OnError = (a) => {};

        /// <summary>
        /// Paths are appended to domain with no separator, so domain must end with "/": a domain
        /// "D/" gives "D/api/player", while "D" would give "Dapi/player".
        /// </summary>
        public ApiController(string domain, IHttpConnection connection, IAuthController auth)
        {
            _domain = domain;
            _connection = connection;
            _auth = auth;
            _playerUrl = _domain + "api/player";
            _actionsUrl = _domain + "api/player/actions";
            actionUrl = _domain + "api/player/action";
            _commandUrl = _domain + "api/player/command";
            _serviceTokenUrl = _domain + "api/auth/battle";
        }


        /// <summary>
        /// Функция получения данных
        /// </summary>
        public void GetData(string collectionName, Action<JContainer> onLoad)
        {
            // The collection name is appended as is, so "levels" requests domain + "api/levels";
            // no auth header is sent on this request.
            var url = _domain + "api/" + collectionName;
            _connection.SendGet(url, delegate(string data) {
                // Parsing runs off the main thread, and ObserveOnMainThread brings the result back
                // so onLoad runs on the Unity main thread; a parse exception goes to CallError,
                // and a reply that is not an object or array reaches onLoad as null because of the
                // "as" cast.
                Observable.Start(() => {
                    return Json.Deserialize(data) as JContainer;
                }).ObserveOnMainThread().Subscribe(onLoad, e => CallError(e.Message));
            }, CallError);
        }

        /// <summary>
        /// Функция загрузки данных с сервера, обрабатывает все загружаемые данные из DataLoader
        /// </summary>
        public void LoadAll(ICache cache, Action<int> onStart, Action<string, JContainer> onLoad, Action onEnd, Action<string> onError)
        {
            // The loader's error callback raises OnError first and then the caller's onError;
            // CallGet is passed as the loader's message callback.
            var loader = new DataLoader(_connection, _domain, cache, CallGet, err => {
                    CallError(err);
                    onError?.Invoke(err);
                });
            // The loader is not kept; the state of the run lives in its instance fields, which
            // stay reachable through the callbacks it registers.
            loader.UpdateAll(onStart, onLoad, onEnd);
        }

        /// <summary>
        /// Получает сырые данные игрока в формате JSON
        /// </summary>
        /// <param name="path"> путь к объекту игрока</param>
        /// <param name="onLoad"> действие с объектом Newtonsoft.Json.Linq.JObject (по сути JSON объект)</param>
        public void GetPlayer(string path, Action<JObject> onLoad) {
            // path is not part of the request: the whole player document is always fetched from
            // _playerUrl, and path is only handed to CallGet after onLoad returns.
            _connection.SendGet(_playerUrl, _auth.HeaderKey, _auth.HeaderValue, delegate (string data) {
                onLoad(Json.Deserialize(data) as JObject);
                CallGet(path);
            }, CallError);
        }
        
        /// <summary>
        /// The caller always receives a TransactionResult through resultAction, with Success false
        /// for a null request, an empty reply or a transport error.
        /// </summary>
        public void PostAction(ActionRequest actionRequest, Action<TransactionResult> resultAction)
        {
            if (actionRequest == null)
            {
                Debug.LogError("ApiController PostAction: requested action == null!");
                resultAction?.Invoke(new TransactionResult(false, "Requested action == null!"));
                return;
            }

            var actionData = Json.Serialize(actionRequest);

            _connection.SendPost(actionUrl, actionData, _auth.HeaderKey, _auth.HeaderValue, (successfulResponseData) =>
            {
                // An empty body is turned into a failed result here rather than deserialized.
                if (string.IsNullOrEmpty(successfulResponseData))
                {
                    Debug.LogError("ApiController PostAction: Server returned null or empty string!");
                    resultAction?.Invoke(new TransactionResult(false, "Server returned null or empty string!"));
                    return;
                }
                var responseTransactionResult = Json.Deserialize<TransactionResult>(successfulResponseData);
                // Success is set here rather than read from the body, so any non-empty reply that
                // reaches this callback and deserializes counts as successful.
                responseTransactionResult.Success = true;
                resultAction?.Invoke(responseTransactionResult);
            }, (errorMessage) =>
            {
                // The caller gets its failed result before OnError is raised.
                resultAction?.Invoke(new TransactionResult(false, errorMessage));
                CallError(errorMessage);
                
            });
        }

        // Синхронное действие выполнения команды над игроком
        public ITransactionResult PostActionSync(ActionRequest actionRequest)
        {
            // Blocks the calling thread until the connection returns; a null request is answered
            // without any network call and without raising OnError.
            if (actionRequest == null)
            {
                Debug.LogError("ApiController PostAction: requested action == null!");
                return new TransactionResult(false, "Requested action == null!");
            }

            var actionData = Json.Serialize(actionRequest);

            Debug.Log($"PostActionSync SendPost Sending url = {actionUrl}, actionData = {actionData}");
            
            // netSuccess only reports whether the transport worked; the HTTP status is checked
            // separately below.
            ServerResponse serverResponse = _connection.SendPostSync(actionUrl, actionData, _auth.HeaderKey, _auth.HeaderValue);

            if (serverResponse.netSuccess)
            {
                // Only 2xx codes count as success; an empty 2xx body gives an empty result. Other
                // codes parse the body as a TransactionResult, or carry the raw body as its message
                // when it is not one, mark it failed, and OnError is not raised.
                if (serverResponse.code >= 200 && serverResponse.code <= 299)
                {
                    Debug.Log($"PostActionSync SendPost: RECEIVED! received = {serverResponse.responseText}");
                    var responseTransactionResult = Json.Deserialize<TransactionResult>(serverResponse.responseText) ?? new TransactionResult();
                    responseTransactionResult.Success = true;
                    return responseTransactionResult;
                }   
                else
                {
                    Debug.LogWarning($"PostActionSync SendPost: RECEIVED! HTTP error! received = {serverResponse.responseText}");
                    TransactionResult responseTransactionResult;
                    try
                    {
                        responseTransactionResult = Json.Deserialize<TransactionResult>(serverResponse.responseText)
                            ?? new TransactionResult(false, serverResponse.responseText);
                    }
                    catch (JsonException)
                    {
                        responseTransactionResult = new TransactionResult(false, serverResponse.responseText);
                    }
                    responseTransactionResult.Success = false;
                    return responseTransactionResult;
                }
            }
            else
            {
                // Only a transport failure raises OnError; an HTTP error status returns a failed
                // result silently.
                Debug.LogError($"PostActionSync SendPost: NET ERROR! url = {actionUrl}, actionData = {actionData}, received = {serverResponse.responseText}");
                CallError(serverResponse.responseText);
                return new TransactionResult(false, serverResponse.responseText);
            }
        }

        public void SendPost(string url, string data, Action<string> sucessCallback, Action<string> failedCallback) {
            _connection.SendPost(url, data, _auth.HeaderKey, _auth.HeaderValue, sucessCallback, failedCallback);
        }

        /// <summary>
        /// Unlike SendPost above, this forwards the request without the authorization header.
        /// </summary>
        public void SendGet(string url, Action<string> sucessCallback, Action<string> failedCallback) {
            _connection.SendGet(url, sucessCallback, failedCallback);
        }

        /// <summary>
        /// Both callbacks are optional; the reply is passed on as deserialized, and unlike
        /// PostAction its Success flag is not set here.
        /// </summary>
        public void PostCommand(CommandRequest command, Action<TransactionResult> onResult = null,
            Action<string> onFail = null)
        {
            var data = Json.Serialize(command);
            Debug.Log($"ApiController PostCommand: url = {_commandUrl}, data = {data}");
            _connection.SendPost(_commandUrl, data, _auth.HeaderKey, _auth.HeaderValue, (successData) =>
            {
                var response = Json.Deserialize<TransactionResult>(successData);
                onResult?.Invoke(response);
            }, (x) =>
            {
                onFail?.Invoke(x);
                CallError(x);
            });
        }
        
        
        /// <summary>
        /// Загрузка профиля по токену профиля,из него читаются минимальные данные - имя, сервер, корабль
        /// </summary>
        public void ViewProfile(string profileToken, Action<ProfileResponse> onLoadProfile)
        {
            // The header key is the current auth key, but the value is a bearer token built from
            // profileToken instead of the signed-in player's header value.
            _connection.SendGet(_domain + "api/profile", _auth.HeaderKey, "Bearer " + profileToken,
                data =>
                {
                    onLoadProfile(Json.Deserialize<ProfileResponse>(data));
                }, CallError);
        }
        
        public void GetTop(string topKind, Action<TopState> onLoadTop, Action<string> onError = null)
        {
            // topKind becomes a path segment, so "weekly" requests domain + "api/top/weekly".
            _connection.SendGet($"{_domain}api/top/{topKind}", _auth.HeaderKey, _auth.HeaderValue,
                data =>
                {
                    onLoadTop(Json.Deserialize<TopState>(data));
                }, error =>
                {
                    onError?.Invoke(error);
                    CallError(error);
                });
        }

        public void GetServers(Action<List<ServerData>> onGetServers, Action<string> onError = null)
        {
            _connection.SendGet($"{_domain}api/servers", _auth.HeaderKey, _auth.HeaderValue, raw =>
            {
                // The reply is a JSON object whose properties are the servers; "_id" is removed so
                // that only server entries are mapped to ServerData, and the list takes its order
                // from the dictionary's values.
                var data = Json.Deserialize(raw) as JObject;
                data.Remove("_id");
                var servers = Json.ToObject<Dictionary<string, ServerData>>(data);
                onGetServers(servers.Values.ToList());
            }, (error) =>
            {
                onError?.Invoke(error);
                CallError(error);
            });
        }
        
        public void GetStatus(Action<StatusResponse> onLoad, Action<string> onError = null)
        {
            _connection.SendGet($"{_domain}status", (raw) =>
            {
                // The status endpoint sits outside "api/" and is called without auth; parsing runs
                // on a background thread and onLoad is called on the main thread.
                Observable.Start(() => { return Json.Deserialize<StatusResponse>(raw); })
                    .ObserveOnMainThread().Subscribe(onLoad);
            }, error =>
            {
                onError?.Invoke(error);
                CallError(error);
            });
        }
        
        
        /// <summary>
        /// Получает токены, необходимые для авторизации на Battle сервере
        /// </summary>
        public void GetServiceTokens(Action<ServiceTokenResponse> onLoad, Action<string> onError = null)
        {
            _connection.SendGet($"{_serviceTokenUrl}", _auth.HeaderKey, _auth.HeaderValue, data =>
            {
                // An empty body raises OnError and onError with the same message, and onLoad is
                // not called.
                if (string.IsNullOrEmpty(data))
                {
                    CallError("ServiceTokens:No data");
                    onError?.Invoke("ServiceTokens:No data");
                    return;
                }
                onLoad(Json.Deserialize<ServiceTokenResponse>(data));
                CallGet("Service tokens");
            }, CallError(onError));
        }

        /// <summary>
        /// Builds the failure callback used by GetServiceTokens: the caller's onError runs first,
        /// then OnError; unlike CallError(string), nothing is logged.
        /// </summary>
        Action<string> CallError(Action<string> onError)
        {
            return (msg) =>
            {
                onError?.Invoke(msg);
                OnError?.Invoke(msg);
            };
        }

        /// <summary>
        /// Public so that other code can report errors through the same event; PlayerData, for
        /// example, passes it to Json.ToObject.
        /// </summary>
        public void CallError(string errorMessage)
        {
            Debug.LogWarning($"ApiController CallError: errorMessage = {errorMessage}");
            OnError?.Invoke(errorMessage);
        }

        private void CallGet(string message) {
        }
    }
}
