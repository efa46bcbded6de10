// Stand-in for the game server's player API: the player, actions, commands, rewarded views, profiles, tops, servers, status.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

public static class PlayerEndpoints
{
    private static readonly Dictionary<string, string> TopPaths = new Dictionary<string, string>
    {
        ["experience"] = "experience",
        ["damage"] = "statistics/damage",
        ["wins"] = "statistics/wins",
        ["kills"] = "statistics/kills"
    };

    public static void Map(WebApplication app, PlayerStore store, StaticCollections collections)
    {
        app.MapGet("/api/player", (HttpRequest request) =>
        {
            var account = store.FindByBearer(request);
            if (account == null)
                return Reply.Unauthorized();
            lock (account.Player)
                return Reply.Json(account.Player.DeepClone());
        });

        app.MapPost("/api/player/action", async (HttpRequest request) =>
        {
            var account = store.FindByBearer(request);
            if (account == null)
                return Reply.Unauthorized();
            var body = await Reply.Body(request);
            var parameters = body["params"] as JObject ?? new JObject();
            lock (account.Player)
            {
                switch ((string)body["action"])
                {
                    case "spend":
                        return Spend(account.Player, (string)parameters["kind"], (int?)parameters["value"] ?? 0);
                    case "select_ship":
                        return SelectShip(account.Player, (int?)parameters["ship"]);
                    default:
                        return Reply.Fail(400, "Unknown action " + body["action"]);
                }
            }
        });

        app.MapPost("/api/player/command", async (HttpRequest request) =>
        {
            var account = store.FindByBearer(request);
            if (account == null)
                return Reply.Unauthorized();
            var body = await Reply.Body(request);
            lock (account.Player)
            {
                switch ((string)body["command"])
                {
                    case "free_gold":
                        return FreeGold(account.Player, collections);
                    case "purchase":
                        return Purchase(account.Player, collections, (string)body["params"]?["product"]);
                    default:
                        return Reply.Fail(400, "Unknown command " + body["command"]);
                }
            }
        });

        app.MapPost("/api/player/adv", (HttpRequest request) =>
        {
            var account = store.FindByBearer(request);
            if (account == null)
                return Reply.Unauthorized();
            lock (account.Player)
                return Reply.Json(new JObject { ["foo"] = FreeGoldCounter(account.Player, collections).Value });
        });

        app.MapGet("/api/profile", (HttpRequest request) =>
        {
            var token = PlayerStore.Bearer(request);
            var account = token == null ? null : store.Find(a => a.ProfileToken == token);
            if (account == null)
                return Reply.Unauthorized();
            return Reply.Json(new JObject
            {
                ["name"] = account.Player["name"],
                ["server"] = account.Player["server"],
                ["ship"] = account.Player["currentShip"]
            });
        });

        app.MapGet("/api/top/{kind}", (string kind, HttpRequest request) =>
        {
            var account = store.FindByBearer(request);
            if (account == null)
                return Reply.Unauthorized();
            if (!TopPaths.TryGetValue(kind, out var path))
                return Reply.Fail(404, "No top " + kind);
            var ranked = store.Accounts
                .Select(a => new { Account = a, Value = (long?)JsonPath.Get(a.Player, path) ?? 0 })
                .OrderByDescending(e => e.Value)
                .ToList();
            return Reply.Json(new JObject
            {
                ["kind"] = kind,
                ["place"] = ranked.FindIndex(e => e.Account == account) + 1,
                ["items"] = new JArray(ranked.Take(10).Select(e => new JObject
                {
                    ["name"] = e.Account.Player["name"],
                    ["value"] = e.Value,
                    ["profileToken"] = e.Account.ProfileToken
                }))
            });
        });

        app.MapGet("/api/servers", (HttpRequest request) =>
        {
            if (store.FindByBearer(request) == null)
                return Reply.Unauthorized();
            var servers = JObject.Parse(File.ReadAllText(Path.Combine(store.DataDir, "servers.json")));
            var players = store.Accounts;
            foreach (var server in servers.Properties())
                server.Value["online"] = players.Count(a => (string)a.Player["server"] == server.Name);
            servers.AddFirst(new JProperty("_id", "servers"));
            return Reply.Json(servers);
        });

        app.MapGet("/status", () => Reply.Json(new JObject
        {
            ["status"] = "ok",
            ["time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
            ["players"] = store.Accounts.Count
        }));
    }

    private static IResult Spend(JObject player, string kind, int value)
    {
        var path = "money/" + kind;
        var purse = (int?)JsonPath.Get(player, path) ?? 0;
        if (kind == null || value < 0 || purse < value)
            return Reply.Fail(400, "Not enough money");
        JsonPath.Set(player, path, purse - value);
        return Reply.Success(new JObject { [path] = purse - value });
    }

    private static IResult SelectShip(JObject player, int? ship)
    {
        if (ship == null || JsonPath.Get(player, "ships/" + ship) == null)
            return Reply.Fail(404, "No such ship");
        player["currentShip"] = ship;
        return Reply.Success(new JObject { ["currentShip"] = ship });
    }

    /// <summary>
    /// Pays one view of the daily free gold counter (awards freeGold.counters.perDay) and gives the freeGold reward.
    /// </summary>
    private static IResult FreeGold(JObject player, StaticCollections collections)
    {
        var counter = FreeGoldCounter(player, collections);
        if (counter.Value <= 0)
            return Reply.Fail(400, "No free gold views left today");
        var result = new JObject();
        var value = new JObject { ["period"] = counter.Period, ["value"] = counter.Value - 1 };
        JsonPath.Set(player, counter.Path, value);
        result[counter.Path] = value.DeepClone();
        Award(player, collections.Get("awards")["freeGold"]["reward"], result);
        return Reply.Success(result);
    }

    /// <summary>
    /// Gives the reward of the shop item (data/shop.json) that the store was paid for.
    /// </summary>
    private static IResult Purchase(JObject player, StaticCollections collections, string product)
    {
        var item = product == null ? null : collections.Get("shop")[product];
        if (item == null)
            return Reply.Fail(404, "No such shop item");
        var result = new JObject();
        Award(player, item["reward"], result);
        return Reply.Success(result);
    }

    private static (string Path, long Period, int Value) FreeGoldCounter(JObject player, StaticCollections collections)
    {
        var data = collections.Get("awards")["freeGold"]["counters"]["perDay"];
        var path = (string)data["path"];
        var period = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / (long)data["period"];
        var stored = JsonPath.Get(player, path);
        var value = stored == null || (long)stored["period"] < period ? (int)data["default"] : (int)stored["value"];
        return (path, period, Math.Min(value, (int)data["maximum"]));
    }

    /// <summary>
    /// Gives a reward of the game's data ("money", "premium" minutes, or "and" over "rewards"), adding each changed path to result.
    /// </summary>
    private static void Award(JObject player, JToken reward, JObject result)
    {
        switch ((string)reward["type"])
        {
            case "money":
                var path = "money/" + reward["kind"];
                var money = ((int?)JsonPath.Get(player, path) ?? 0) + (int)reward["value"];
                JsonPath.Set(player, path, money);
                result[path] = money;
                break;
            case "premium":
                var end = (DateTime?)JsonPath.Get(player, "premium/end");
                player["premium"] = new JObject { ["end"] = (end > DateTime.UtcNow ? end.Value : DateTime.UtcNow).AddMinutes((int)reward["value"]) };
                result["premium"] = player["premium"].DeepClone();
                break;
            case "and":
                foreach (var child in reward["rewards"])
                    Award(player, child, result);
                break;
        }
    }
}
