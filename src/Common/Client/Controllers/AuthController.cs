/*
 * Sets out the login contract and the token handling that every auth flow shares. Subclasses post
 * their own login requests and pass the response text to SaveAuthResponse. SaveAuthResponse keeps
 * the access token in memory with an early expiry, and caches the refresh token and its lifetime.
 * Success and failure go through InvokeLogin and InvokeFail, which raise the events and force an
 * analytics send. HeaderKey and HeaderValue form a Bearer authorization header from the current
 * access token.
 */
using System;
using System.Collections.Generic;
using Common.Models.Data;
using Warship.Models.IO;
using UnityEngine;
using SailShips;

namespace Common.Client.Controllers
{
    public interface IAuthController
    {
        event Action OnLogin;
        event Action<string> OnFail;

        string HeaderKey { get; }
        string HeaderValue { get; }
        bool IsActive { get; }

        void Login(string loginToken, Action<object> onLogin);
        void Clear();
        void ConnectGuest(string loginToken, bool replace, string accessToken, IPlayerData playerData, Action<IPlayerData> onConnect = null);
    }

    public abstract class AuthController : IAuthController
    {
        /// <summary>
        /// Cache keys shared by Clear, SaveAuthResponse and UniversalAuthController.IsActive.
        /// </summary>
        public const string LoginTokenCacheKey = "login_token_cache";
        public const string LoginTokenLifetimeCacheKey = "login_token_lifetime_cache";

        protected string loginUrl;
        protected readonly string refreshUrl;
        protected readonly ICache _cache;
        protected readonly IHttpConnection _connection;
        /// <summary>
        /// UTC time set 60 seconds before the server's stated access-token expiry.
        /// </summary>
        protected DateTime accessEndTime;

        public event Action OnLogin = () => { };
        public event Action<string> OnFail = msg => { };

        public string HeaderKey => "Authorization";
        public string HeaderValue => "Bearer " + AccessToken;
        /// <summary>
        /// Here this means an access token is held in memory. UniversalAuthController overrides it
        /// to check the cache instead.
        /// </summary>
        public virtual bool IsActive => !string.IsNullOrEmpty(AccessToken);
        
        public string AccessToken { get; private set; }
        public string RefreshToken { get; private set; }

        protected AuthController(string domain, ICache cache, IHttpConnection connect)
        {
            refreshUrl = domain + "api/auth/refresh_token";

            _cache = cache;
            _connection = connect;
        }

        public void Clear()
        {
            // Cached values are set to empty strings, which the checks elsewhere treat as absent.
            // The in-memory AccessToken is left as it is.
            _cache.Set(LoginTokenCacheKey, "");
            _cache.Set(LoginTokenLifetimeCacheKey, "");
        }

        public abstract void Login(string loginToken, Action<object> onLogin);
        public abstract void CheckExist(string loginToken, Action<bool> onCheck, Action<string> onError = null);

        public virtual void ConnectGuest(string loginToken, bool replace, string accessToken, IPlayerData playerData, Action<IPlayerData> onConnect = null)
        { }

        protected AuthResponse SaveAuthResponse(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                InvokeFail("No response data");
                return null;
            }

            var response = Serializers.Json.Deserialize<AuthResponse>(data);

            AccessToken = response.tokens.access_token;
            // For example, expires_in 3600 gives an end time 3540 seconds from now in UTC.
            accessEndTime = DateTime.Now.ToUniversalTime() + TimeSpan.FromSeconds(response.tokens.expires_in - 60);

            RefreshToken = response.tokens.refresh_token;
            _cache.Set(LoginTokenCacheKey, RefreshToken);
            // The refresh lifetime is cut by 600 seconds: refresh_expires_in 86400 gives 85800
            // seconds from now. It is cached as text and parsed back in
            // UniversalAuthController.IsActive.
            var refreshTokenLifetime = DateTime.Now.ToUniversalTime() + TimeSpan.FromSeconds(response.tokens.refresh_expires_in - 600);
            _cache.Set(LoginTokenLifetimeCacheKey, refreshTokenLifetime.ToString());
            return response;
        }

        protected void InvokeFail(string errorMessage)
        {
            OnFail(errorMessage);
            // Analytics calls are skipped when App.Analytics is null. The OnFail event has already
            // fired by this point.
            App.Analytics?.DebugEvent("starting_InvokeFail",
                new Dictionary<string, object>
                {
                    {"errorMessage", errorMessage}
                });
            App.Analytics?.ForceSend();
        }

        protected void InvokeLogin()
        {
            OnLogin();
            App.Analytics?.DebugEvent("starting_InvokeLogin");
            App.Analytics?.ForceSend();
        }

        /// <summary>
        /// Wraps a caller's error callback so it runs first, followed by the OnFail event.
        /// </summary>
        protected Action<string> CallError(Action<string> onError)
        {
            return msg =>
            {
                onError?.Invoke(msg);
                OnFail(msg);
            };
        }
    }
}
