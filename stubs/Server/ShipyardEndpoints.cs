// Stands in for the game server's shipyard requests: the yard's static data and each player's build queue.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

public static class ShipyardEndpoints
{
    /// <summary>The server's clock; a test may move it on to let builds finish.</summary>
    public static Func<DateTime> Clock = () => DateTime.UtcNow;

    public static void Map(WebApplication app, PlayerStore store)
    {
        var yards = JArray.Parse(File.ReadAllText(Path.Combine(store.DataDir, "shipyard_static.json")));
        var yard = (JObject)yards[0];

        app.MapGet("api/shipyard/static", () => Reply.Json(yards));
        app.MapPost("api/shipyard/queue", (HttpRequest request) => Handle(request, store, yard, (state, shipId, result) => null));
        app.MapPost("api/shipyard/enqueue", (HttpRequest request) => Handle(request, store, yard, (state, shipId, result) => Enqueue(state, yard, shipId, result)));
        app.MapPost("api/shipyard/dequeue", (HttpRequest request) => Handle(request, store, yard, (state, shipId, result) => Dequeue(state, yard, shipId, result)));
        app.MapPost("api/shipyard/skip_gold", (HttpRequest request) => Handle(request, store, yard, (state, shipId, result) => SkipForGold(state, yard, shipId, result)));
        app.MapPost("api/shipyard/skip_ad", (HttpRequest request) => Handle(request, store, yard, (state, shipId, result) => SkipForAd(state, shipId, result)));
    }

    private sealed class Yard
    {
        public JObject Player;
        public JObject State;
        public DateTime Now;
    }

    /// <summary>
    /// Finds the player by the Bearer header, runs the change on its yard (an error message stops
    /// it with 400) and answers the yard as it then stands.
    /// </summary>
    private static async Task<IResult> Handle(HttpRequest request, PlayerStore store, JObject yard, Func<Yard, int, JObject, string> change)
    {
        var player = store.FindByHeader(request.Headers.Authorization.ToString());
        if (player == null)
        {
            return Reply.Unauthorized();
        }
        var shipId = (int?)(await Reply.Body(request))["shipId"] ?? 0;
        lock (player)
        {
            var state = new Yard { Player = player, State = YardOf(player, yard), Now = Clock() };
            var result = new JObject();
            var error = change(state, shipId, result);
            if (error != null)
            {
                return Reply.Fail(400, error);
            }
            return Reply.Json(Answer(state, yard, result));
        }
    }

    private static JObject YardOf(JObject player, JObject yard)
    {
        if (player["shipyard"] is not JObject state)
        {
            state = new JObject { ["builds"] = 0, ["queue"] = new JArray(), ["spareParts"] = new JObject(), ["wood"] = 0 };
            player["shipyard"] = state;
        }
        var today = Clock().Date.ToString("yyyy-MM-dd");
        if ((string)state["viewsDay"] != today)
        {
            state["viewsDay"] = today;
            state["views"] = (int)yard["adViews"];
        }
        state["level"] = LevelOf(yard, (int)state["builds"])["level"];
        return state;
    }

    private static JObject LevelOf(JObject yard, int builds)
    {
        return yard["levels"].Cast<JObject>().Where(x => (int)x["builds"] <= builds).OrderBy(x => (int)x["level"]).Last();
    }

    private static JObject Build(JObject yard, int shipId)
    {
        return yard["spareParts"].Cast<JObject>().FirstOrDefault(x => (int)x["shipId"] == shipId);
    }

    private static JArray Queue(Yard state) => (JArray)state.State["queue"];

    private static DateTime End(JToken item) => (DateTime)item["end"];

    private static TimeSpan Delay(JToken item) => TimeSpan.FromSeconds((double)item["delay"]);

    private static JObject Answer(Yard state, JObject yard, JObject result)
    {
        var level = LevelOf(yard, (int)state.State["builds"]);
        var queue = new JArray();
        foreach (var item in Queue(state))
        {
            var end = End(item);
            var entry = new JObject { ["shipId"] = item["shipId"] };
            if (end <= state.Now)
            {
                entry["state"] = "Ready";
            }
            else if (end - Delay(item) <= state.Now)
            {
                entry["state"] = "InProgress";
                entry["estimated"] = (end - state.Now).ToString("c");
            }
            else
            {
                entry["state"] = "InQueue";
            }
            queue.Add(entry);
        }
        return new JObject
        {
            ["level"] = level["level"],
            ["views"] = state.State["views"],
            ["skipPrice"] = level["skipPrice"],
            ["queue"] = queue,
            ["result"] = result
        };
    }

    private static string Enqueue(Yard state, JObject yard, int shipId, JObject result)
    {
        var build = Build(yard, shipId);
        var level = LevelOf(yard, (int)state.State["builds"]);
        if (build == null || (int)build["level"] > (int)level["level"])
        {
            return "Build not open at this shipyard level";
        }
        var queue = Queue(state);
        if (queue.Count >= (int)level["waitQueueSize"])
        {
            return "Queue is full";
        }
        var error = Pay(state.Player, "silver", (int)build["price"], result);
        if (error != null)
        {
            return error;
        }
        var delay = TimeSpan.Parse((string)build["delayTime"]);
        var start = queue.Count == 0 ? state.Now : new DateTime(Math.Max(state.Now.Ticks, End(queue.Last).Ticks), DateTimeKind.Utc);
        queue.Add(new JObject { ["shipId"] = shipId, ["delay"] = delay.TotalSeconds, ["end"] = start + delay });
        return null;
    }

    private static string Dequeue(Yard state, JObject yard, int shipId, JObject result)
    {
        var queue = Queue(state);
        var item = queue.FirstOrDefault(x => (int)x["shipId"] == shipId && End(x) <= state.Now);
        if (item == null)
        {
            return "Nothing ready to take";
        }
        queue.Remove(item);
        var count = (int)Build(yard, shipId)["count"] + (int)LevelOf(yard, (int)state.State["builds"])["bonusSpareParts"];
        if (shipId == -1)
        {
            state.State["wood"] = (int)state.State["wood"] + count;
        }
        else
        {
            var parts = (JObject)state.State["spareParts"];
            parts[shipId.ToString()] = ((int?)parts[shipId.ToString()] ?? 0) + count;
        }
        state.State["builds"] = (int)state.State["builds"] + 1;
        state.State["level"] = LevelOf(yard, (int)state.State["builds"])["level"];
        result["shipyard"] = state.State.DeepClone();
        return null;
    }

    private static string SkipForGold(Yard state, JObject yard, int shipId, JObject result)
    {
        var item = InProgress(state, shipId);
        if (item == null)
        {
            return "Nothing in progress to skip";
        }
        var skipPrice = (int)LevelOf(yard, (int)state.State["builds"])["skipPrice"];
        // The same whole-percent steps the slot shows: 30 min left of 60 with 50 gold costs 25.
        var price = Convert.ToInt32((End(item) - state.Now).Ticks * 100 / Delay(item).Ticks * 0.01 * skipPrice);
        var error = Pay(state.Player, "gold", price, result);
        if (error != null)
        {
            return error;
        }
        Finish(state, item);
        return null;
    }

    private static string SkipForAd(Yard state, int shipId, JObject result)
    {
        var item = InProgress(state, shipId);
        if (item == null)
        {
            return "Nothing in progress to skip";
        }
        if ((int)state.State["views"] <= 0)
        {
            return "No views left today";
        }
        state.State["views"] = (int)state.State["views"] - 1;
        Finish(state, item);
        result["shipyard"] = state.State.DeepClone();
        return null;
    }

    private static JToken InProgress(Yard state, int shipId)
    {
        return Queue(state).FirstOrDefault(x => (int)x["shipId"] == shipId && End(x) > state.Now && End(x) - Delay(x) <= state.Now);
    }

    /// <summary>The build is done now, and every build queued behind it moves up by the time saved.</summary>
    private static void Finish(Yard state, JToken item)
    {
        var saved = End(item) - state.Now;
        var queue = Queue(state);
        for (var i = queue.IndexOf(item); i < queue.Count; i++)
        {
            queue[i]["end"] = End(queue[i]) - saved;
        }
    }

    private static string Pay(JObject player, string kind, int value, JObject result)
    {
        var purse = (int?)player.SelectToken("money." + kind) ?? 0;
        if (purse < value)
        {
            return "Not enough " + kind;
        }
        player["money"][kind] = purse - value;
        result["money/" + kind] = purse - value;
        return null;
    }
}
