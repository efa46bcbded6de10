/*
 * Logs in with a username and password packed into one token and posted to api/auth/login.
 * CheckExist reports whether an access token from an earlier login is held in memory.
 */
using System;
using Common.Models.Data;
using Warship.Models.IO;

namespace Common.Client.Controllers
{
    public class SimpleAuthController : AuthController
    {
        public SimpleAuthController(string domain, ICache cache, IHttpConnection connection)
            : base(domain, cache, connection)
        {
            loginUrl = domain + "api/auth/login";
        }

        public override void Login(string loginToken, Action<object> onLogin = null)
        {
            // A string with no ':' makes login[1] throw. The username ends at the first ':', and
            // the password keeps any later ':'.
            var login = loginToken.Split(new[] { ':' }, 2);
            var request = new LoginRequest
            {
                username = login[0],
                password = login[1]
            };
            _connection.SendPost(loginUrl, Serializers.Json.Serialize(request), data =>
            {
                // The reply's tokens are saved before the player is passed to the callback.
                var response = SaveAuthResponse(data);

                onLogin?.Invoke(response.player);
                InvokeLogin();
            }, InvokeFail);
        }

        public override void CheckExist(string loginToken, Action<bool> onCheck, Action<string> onError = null)
        {
            // True only after a login on this instance has stored an access token, or if one is
            // still held after Clear.
            onCheck?.Invoke(IsActive);
        }
    }
}
