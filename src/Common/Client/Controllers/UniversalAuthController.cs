/*
 * Logs in as a device-bound guest. When a refresh token is cached, Login refreshes it along with
 * the device id. Otherwise it registers a new guest, and SaveAuthResponse caches that guest's
 * refresh token so the next Login takes the refresh path. IsActive is judged from the cache rather
 * than from memory.
 */
using System;
using Common.Models.Data;
using Warship.Models.IO;
using SailShips;

namespace Common.Client.Controllers
{
    public class UniversalAuthController : AuthController
    {
        private readonly string _registerUrl;

        public UniversalAuthController(string domain, ICache cache, IHttpConnection connect)
            : base(domain, cache, connect)
        {
            loginUrl = domain + "api/auth/token";
            _registerUrl = domain + "api/auth/register_guest";
        }

        public override bool IsActive
        {
            get
            {
                // Needs a non-empty cached refresh token, a lifetime string that parses, and that
                // lifetime still ahead of the current UTC time.
                var hasToken = !string.IsNullOrEmpty(_cache.Get(LoginTokenCacheKey));
                if (!hasToken)
                    return false;
                var loginTokenLiftimeString = _cache.Get(LoginTokenLifetimeCacheKey);
                if (string.IsNullOrEmpty(loginTokenLiftimeString))
                    return false;
                var success = DateTime.TryParse(loginTokenLiftimeString, out var loginTokenLifetime);
                // The lifetime was cached 600 seconds early, so this turns false ten minutes
                // before the server's refresh expiry.
                return success && DateTime.Now.ToUniversalTime() < loginTokenLifetime;
            }
        }

        public override void Login(string loginToken, Action<object> onLogin)
        {
            // The path is chosen by the cached refresh token. An empty string left by Clear leads
            // to a new registration.
            var refreshToken = _cache.Get(LoginTokenCacheKey);
            if (!string.IsNullOrEmpty(refreshToken))
                LoginByToken(refreshToken, onLogin);
            else
                Register(onLogin);
        }

        public override void CheckExist(string loginToken, Action<bool> onCheck, Action<string> onError = null)
        {
            onCheck?.Invoke(IsActive);
        }

        private void LoginByToken(string refreshToken, Action<object> onLogin)
        {
            var request = new RefreshTokenRequest
            {
                refresh_token = refreshToken,
                aId = App.DeviceID
            };
            _connection.SendPost(refreshUrl, Serializers.Json.Serialize(request), raw =>
            {
                var response = SaveAuthResponse(raw);

                onLogin?.Invoke(response.player);
                InvokeLogin();
            }, InvokeFail);
        }

        private void Register(Action<object> onLogin)
        {
            // Posts an empty body. The new guest's tokens are cached from the reply.
            _connection.SendPost(_registerUrl, "", raw =>
            {
                var response = SaveAuthResponse(raw);

                onLogin?.Invoke(response.player);
                InvokeLogin();
            }, InvokeFail);
        }
    }
}
