// Stand-in for the game server's sign-in: guests, refresh tokens, username:password users (data/users.json), external sign-in tokens and battle tokens.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

public static class AuthEndpoints
{
    public static void Map(WebApplication app, PlayerStore store)
    {
        var users = JArray.Parse(File.ReadAllText(Path.Combine(store.DataDir, "users.json")));

        app.MapPost("/api/auth/register_guest", () => Login(store, store.Create(null)));

        app.MapPost("/api/auth/refresh_token", async (HttpRequest request) =>
        {
            var body = await Reply.Body(request);
            var token = (string)body["refresh_token"];
            var account = store.Find(a => a.RefreshToken != null && a.RefreshToken == token && a.RefreshEnd > DateTime.UtcNow);
            if (account == null)
                return Reply.Unauthorized();
            account.DeviceId = (string)body["aId"] ?? account.DeviceId;
            return Login(store, account);
        });

        app.MapPost("/api/auth/login", async (HttpRequest request) =>
        {
            var body = await Reply.Body(request);
            var username = (string)body["username"];
            var user = users.FirstOrDefault(u => (string)u["username"] == username && (string)u["password"] == (string)body["password"]);
            if (user == null)
                return Reply.Fail(401, "Wrong username or password");
            var account = store.Find(a => a.Username == username) ?? store.Create((string)user["name"]);
            account.Username = username;
            return Login(store, account);
        });

        // An external sign-in token stands for its account; an unknown one signs up a new account.
        app.MapPost("/api/auth/token", async (HttpRequest request) =>
        {
            var body = await Reply.Body(request);
            var token = (string)body["token"];
            if (string.IsNullOrEmpty(token))
                return Reply.Fail(400, "No sign-in token");
            var account = store.Find(a => a.ExternalToken == token) ?? store.Create(null);
            account.ExternalToken = token;
            account.DeviceId = (string)body["aId"] ?? account.DeviceId;
            return Login(store, account);
        });

        app.MapPost("/api/auth/check_guest", async (HttpRequest request) =>
        {
            var body = await Reply.Body(request);
            var token = (string)body["token"];
            var exists = !string.IsNullOrEmpty(token) && store.Find(a => a.ExternalToken == token) != null;
            return Reply.Json(new JObject { ["success"] = exists, ["message"] = exists ? "" : "No account" });
        });

        // Without an external account the guest becomes it; otherwise the session moves to that account,
        // taking the guest's progress when replace is set.
        app.MapPost("/api/auth/connect_guest", async (HttpRequest request) =>
        {
            var body = await Reply.Body(request);
            var accessToken = (string)body["access_token"];
            var externToken = (string)body["extern_token"];
            var guest = store.Find(a => a.AccessToken == accessToken && a.AccessEnd > DateTime.UtcNow);
            if (guest == null)
                return Reply.Unauthorized();
            if (string.IsNullOrEmpty(externToken))
                return Reply.Fail(400, "No sign-in token");
            var account = store.Find(a => a.ExternalToken == externToken);
            if (account == null)
            {
                guest.ExternalToken = externToken;
                return Login(store, guest);
            }
            if ((bool?)body["replace"] == true && account != guest)
            {
                account.Player = (JObject)guest.Player.DeepClone();
                account.Player["_id"] = account.Id;
            }
            return Login(store, account);
        });

        app.MapGet("/api/auth/battle", (HttpRequest request) =>
        {
            var account = store.FindByBearer(request);
            if (account == null)
                return Reply.Unauthorized();
            return Reply.Json(new JObject
            {
                ["token"] = account.Id + "." + Convert.ToHexString(Guid.NewGuid().ToByteArray()).ToLowerInvariant(),
                ["expiresIn"] = 300
            });
        });
    }

    private static IResult Login(PlayerStore store, Account account)
    {
        return Reply.Json(new JObject { ["tokens"] = store.IssueTokens(account), ["player"] = account.Player.DeepClone() });
    }
}
