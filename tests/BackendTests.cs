/*
 * Drives the client's auth controllers, ApiController, the LoadAll download and PlayerData against
 * the test server from ServerFixture. Requests go over the game's real HTTP connection, wrapped by
 * RecordingConnection so each test can check which URLs were hit and swap in a reply body. Replies
 * arrive through the engine's main loop, so every asynchronous call is followed by Pump, which
 * runs frames until the test's condition holds. Each test gets a fresh PrefsCache, and the
 * constructor and Dispose clear PlayerPrefs, so each test starts with no login and no cached data.
 * The jobs section covers working paths; the branches section covers refusals and edge cases.
 */
using Common.Client.Controllers;
using Common.Client.Data;
using Common.Client.IO;
using Common.Models.Data;
using Common.Models.Results;
using Common.Models.Top;
using Newtonsoft.Json.Linq;
using SailShips;
using UnityEngine;
using Warship.Models.Data.Levels;
using Warship.Models.Data.Ship;
using Warship.Models.State.ShipState;
using Warship.Runtime.Data.Map;
using Warship.Runtime.Data.Ship;
using Xunit;

/// <summary>
/// Runs in the named "Engine" collection, and xUnit runs the tests of one collection one after
/// another.
/// </summary>
[Collection("Engine")]
public class BackendTests : IClassFixture<ServerFixture>, IDisposable
{
    /// <summary>
    /// Shared by every test of the class through IClassFixture. Its Store exposes the server-side
    /// accounts, so tests can read or alter them directly.
    /// </summary>
    private readonly ServerFixture _server;
    /// <summary>
    /// Holds cached tokens, versions and collections. Building a second controller on the same
    /// instance is how the tests simulate a restart of the app.
    /// </summary>
    private readonly PrefsCache _cache = new PrefsCache();
    /// <summary>
    /// Every controller and ApiController in a test goes through this one connection, so its Urls
    /// list is the test's full request log.
    /// </summary>
    private readonly RecordingConnection _http = new RecordingConnection();
    /// <summary>
    /// Counts calls of LoadAll's completion callback. Load resets it, and the cache theory checks
    /// that it stays at one.
    /// </summary>
    private int _completions;

    public BackendTests(ServerFixture server)
    {
        _server = server;
        // Each test starts on a freshly reset engine scene, with prefs wiped before any controller
        // reads them.
        EngineHost.Reset();
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        // Controllers and PlayerData read these App globals. The purchase-event tests raise events
        // on this EventsManager, and the Google test later moves the account from this device ID
        // to device-2.
        App.EventsManager = new EventsManager();
        App.Analytics = new Analytics();
        App.DeviceID = "device-1";
    }

    public void Dispose()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    // ---- jobs ----

    [Fact]
    public void GuestLogin_RegistersThenLogsInByTheCachedRefreshToken()
    {
        // Nothing is cached yet, so the controller is inactive, and Login with a null token
        // registers a new guest, as the last URL shows.
        var auth = new UniversalAuthController(_server.Url, _cache, _http);
        Assert.False(auth.IsActive);
        var player = Login(auth);

        Assert.True(auth.IsActive);
        Assert.Equal("Bearer " + auth.AccessToken, auth.HeaderValue);
        Assert.Equal((string)player["_id"], (string)_server.Store.FindByHeader(auth.HeaderValue)["_id"]);
        Assert.EndsWith("api/auth/register_guest", _http.Urls.Last());

        // A second controller on the same cache is active from construction, because it finds the
        // stored refresh token. It logs in with that token to the same account.
        var restarted = new UniversalAuthController(_server.Url, _cache, _http);
        Assert.True(restarted.IsActive);
        Assert.Equal((string)player["_id"], (string)Login(restarted)["_id"]);
        Assert.EndsWith("api/auth/refresh_token", _http.Urls.Last());
    }

    [Theory]
    [InlineData("captain:anchor", "Captain")]
    [InlineData("captain:sail", null)]
    [InlineData("gunner:powder:keg", "Gunner")]
    public void SimpleAuth_LogsInUsersOfTheDataFile(string login, string name)
    {
        // The first case is a user of the server's data file. The second is unknown, so it gets a
        // 401 on OnFail and a null player, which is why Pump waits for either outcome. The third
        // shows that a login containing a further colon still succeeds.
        var auth = new SimpleAuthController(_server.Url, _cache, _http);
        var fail = Fails(auth);
        JObject player = null;
        auth.Login(login, p => player = (JObject)p);
        Pump(() => player != null || fail.Count > 0);

        Assert.Equal(name, (string)player?["name"]);
        Assert.Equal(name == null, auth.AccessToken == null);
        // Failures are compared by their first three characters, the HTTP status code that starts
        // each OnFail message.
        Assert.Equal(name == null ? new[] { "401" } : new string[0], fail.Select(f => f.Substring(0, 3)));
    }

    [Fact]
    public void GoogleAuth_ConnectsAGuestThenLogsInAndChecksTheAccount()
    {
        // A fresh token per run, so CheckExist starts false even though the server's store lives
        // across the tests of the class.
        var token = "google-" + Guid.NewGuid();
        var google = new GoogleAuthController(_server.Url, _cache, _http);
        Assert.False(Exists(google, token));

        var guest = new UniversalAuthController(_server.Url, _cache, _http);
        var guestId = (string)Login(guest)["_id"];
        var playerData = new PlayerData(Api(google), google, Handbook(), null);
        IPlayerData connected = null;
        // ConnectGuest attaches the Google token to the guest account. The filled playerData then
        // carries the guest's id, and CheckExist turns true.
        google.ConnectGuest(token, false, guest.AccessToken, playerData, p => connected = p);
        Pump(() => connected != null);
        Assert.Equal(guestId, playerData.Read<string>("_id"));
        Assert.True(Exists(google, token));

        // Logging in by the Google token now reaches the same guest account.
        Assert.Equal(guestId, (string)Login(google, token)["_id"]);
        var updates = new List<string>();
        playerData.OnUpdate += updates.Add;
        // The empty-string update marks the reload of the user. By then the server record holds
        // the new device ID.
        playerData.SetUserWithTokenAndAndroidID(token, "device-2");
        Pump(() => updates.Contains(""));
        Assert.Equal("device-2", _server.Store.Find(a => a.Id == guestId).DeviceId);
    }

    [Fact]
    public void Api_GetsThePlayerPostsActionsAndCommands()
    {
        var api = GuestApi(out var player);
        var errors = Errors(api);

        JObject fetched = null;
        api.GetPlayer("", p => fetched = p);
        Pump(() => fetched != null);
        Assert.Equal((string)player["_id"], (string)fetched["_id"]);

        TransactionResult spent = null;
        // Gold goes from 20 to 15 after spending 5, and back to 20 after free_gold, so each result
        // reports the new server-side total.
        api.PostAction(Spend(5), r => spent = r);
        Pump(() => spent != null);
        Assert.True(spent.Success);
        Assert.Equal(15L, spent.Result["money/gold"]);

        var selected = api.PostActionSync(new ActionRequest { Action = "select_ship", Params = new Dictionary<string, object> { { "ship", 0 } } });
        Assert.True(selected.Success);
        // With the reply body emptied, the sync action still reports success, so its Success
        // follows the HTTP outcome rather than the body.
        _http.Replace = ("api/player/action", "");
        Assert.True(api.PostActionSync(new ActionRequest { Action = "select_ship", Params = new Dictionary<string, object> { { "ship", 0 } } }).Success);
        // A default tuple has a null Url, which switches the override off.
        _http.Replace = default;

        TransactionResult gold = null;
        api.PostCommand(new CommandRequest { Command = "free_gold" }, r => gold = r);
        Pump(() => gold != null);
        Assert.True(gold.Success);
        Assert.Equal(20L, gold.Result["money/gold"]);

        string adv = null;
        // SendPost is the raw call: it hands back the body text, here the JSON of the adv
        // endpoint.
        api.SendPost(_server.Url + "api/player/adv", "", r => adv = r, errors.Add);
        Pump(() => adv != null);
        Assert.Equal(2, (int)JObject.Parse(adv)["foo"]);
        Assert.Empty(errors);
    }

    [Fact]
    public void Api_ReadsTopsProfilesServersStatusBattleTokensAndCollections()
    {
        var api = GuestApi(out _);
        TopState top = null;
        api.GetTop("experience", t => top = t);
        Pump(() => top != null);
        // The guest's own place must lie between 1 and the number of accounts the server holds.
        Assert.InRange(top.Place, 1, _server.Store.Accounts.Count);

        ProfileResponse profile = null;
        // Five requests are started before one Pump, which waits for all of them. The top entry's
        // profile token must lead to a profile with the same name.
        api.ViewProfile(top.Items[0].ProfileToken, p => profile = p);
        List<ServerData> servers = null;
        api.GetServers(s => servers = s);
        StatusResponse status = null;
        api.GetStatus(s => status = s);
        ServiceTokenResponse tokens = null;
        api.GetServiceTokens(t => tokens = t);
        JContainer levels = null;
        api.GetData("levels", l => levels = l);
        Pump(() => profile != null && servers != null && status != null && tokens != null && levels != null);

        Assert.Equal(top.Items[0].Name, profile.Name);
        // The server lists two regions, and at least one player is counted online.
        Assert.Equal(new[] { "eu", "us" }, servers.Select(s => s.Region));
        Assert.True(servers[0].Online >= 1);
        Assert.Equal("ok", status.Status);
        Assert.NotEmpty(tokens.Token);
        Assert.Equal(5, levels.Count);
    }

    [Fact]
    public void LoadAll_DownloadsEveryCollectionAndShipThenReadsByPath()
    {
        var handbook = new CommonData();
        var names = new List<string>();
        // On an empty cache the count callback reports 14 items. Each ship counts as its own item,
        // as ships/3 in names shows, yet all ships come in one request.
        Assert.Equal(14, Load(handbook, names));

        Assert.Contains("ships/3", names);
        Assert.Single(_http.Urls, u => u.EndsWith("api/v1/static/ships"));
        // Reads go by slash path into the stored collections. A ship id past the end of the list
        // reads as null.
        Assert.Equal(16, handbook.Read<FiringSectors>("ships/3/firingSectors").Left.CannonCount);
        Assert.Equal("Brig", handbook.Read<WarshipData>("ships/1").Name);
        Assert.Equal(5, handbook.Read<LevelsData>("levels").Max);
        Assert.Null(handbook.Read<WarshipData>("ships/9"));
        // The downloaded versions are kept in the cache for the next LoadAll to compare.
        Assert.NotNull(_cache.Get("version"));
    }

    [Fact]
    public void PlayerData_SetsTheUserReadsUpdatesAndAppliesTransactions()
    {
        var auth = new UniversalAuthController(_server.Url, _cache, _http);
        var player = new PlayerData(Api(auth), auth, Handbook(), null);
        var updates = new List<string>();
        player.OnUpdate += updates.Add;
        // SetUser with an empty string fetches the player through the API, and the "" update event
        // signals that the player arrived.
        player.SetUser("");
        Pump(() => updates.Contains(""));
        Assert.Equal(1, player.Level);
        Assert.Equal(0, player.Player.CurrentShip);

        // Transaction reports success, while Change returns the new value: 20 becomes 25, then 30.
        Assert.True(player.Transaction<int>("money/gold", g => g + 5).Success);
        Assert.Equal(25, player.Read<int>("money/gold"));
        Assert.Equal(30, player.Change<int>("money/gold", g => g + 5));
        player.Update("experience", 350);
        Assert.Equal(3, player.Level);
        // Only a successful TransactionResult is applied, so silver ends at 7, not 9.
        player.ApplyTransaction(new TransactionResult(true, new Dictionary<string, object> { { "money/silver", 7L } }));
        player.ApplyTransaction(new TransactionResult(false, new Dictionary<string, object> { { "money/silver", 9L } }));
        Assert.Equal(7, player.Read<int>("money/silver"));
        player.Transaction<JObject>(p => { p["name"] = "Renamed"; return p; });

        Assert.Equal("Renamed", player.Read<string>("name"));
        // "" for SetUser, money/gold for the Transaction and the Change, experience plus two level
        // events for reaching level 3, money/silver once because the failed result isn't applied,
        // and "" for the whole-document Transaction.
        Assert.Equal(new[] { "", "money/gold", "money/gold", "experience", "level", "level", "money/silver", "" }, updates);
    }

    // ---- branches ----

    [Fact]
    public void GuestLogin_ExpiredCachedTokenIsInactiveAndTheServerRefusesIt()
    {
        var auth = new UniversalAuthController(_server.Url, _cache, _http);
        var id = (string)Login(auth)["_id"];
        // Expiring both the server-side refresh end and the cached token lifetime makes the
        // restarted controller inactive. A Login with a null token then gets a single 401.
        _server.Store.Find(a => a.Id == id).RefreshEnd = DateTime.UtcNow.AddMinutes(-1);
        _cache.Set(AuthController.LoginTokenLifetimeCacheKey, DateTime.UtcNow.AddMinutes(-1).ToString());

        var restarted = new UniversalAuthController(_server.Url, _cache, _http);
        Assert.False(restarted.IsActive);
        var fail = Fails(restarted);
        restarted.Login(null, p => fail.Add("logged in"));
        Pump(() => fail.Count > 0);
        Assert.StartsWith("401", Assert.Single(fail));
    }

    [Fact]
    public void GoogleAuth_FailuresReachOnFail()
    {
        var google = new GoogleAuthController(_server.Url, _cache, _http);
        var fail = Fails(google);
        // An empty Google token gets 400 and a bad guest access token gets 401. They arrive in
        // either order, hence the sort.
        google.Login("", p => fail.Add("logged in"));
        google.ConnectGuest("google-x", false, "not-a-token", new PlayerData(new JObject()));
        Pump(() => fail.Count == 2);
        Assert.Equal(new[] { "400", "401" }, fail.Select(f => f.Substring(0, 3)).OrderBy(f => f));
    }

    [Fact]
    public void Api_ErrorCodesGiveFailedResultsAndReachOnError()
    {
        var api = GuestApi(out _);
        var errors = Errors(api);

        // Three failing async calls: spending more gold than the player owns, an unknown command
        // and an unknown top. Each gives a failed result or failure message starting with its
        // status code, and each also raises OnError once.
        TransactionResult over = null;
        api.PostAction(Spend(1000), r => over = r);
        string commandFail = null;
        api.PostCommand(new CommandRequest { Command = "sink_everything" }, null, f => commandFail = f);
        string topFail = null;
        api.GetTop("bravery", t => { }, f => topFail = f);
        Pump(() => over != null && commandFail != null && topFail != null);
        Assert.False(over.Success);
        Assert.StartsWith("400", over.Message);
        Assert.StartsWith("400", commandFail);
        Assert.StartsWith("404", topFail);
        Assert.Equal(3, errors.Count);

        // The sync path reports the server's message text without a status prefix, and a null
        // request fails.
        var sync = api.PostActionSync(Spend(1000));
        Assert.False(sync.Success);
        Assert.Equal("Not enough money", sync.Message);
        Assert.False(api.PostActionSync(null).Success);
        // A replaced body, empty or plain text, becomes the message of the failed result. Sync
        // failures don't raise OnError, so the count stays 3.
        foreach (var body in new[] { "", "Bad Gateway" })
        {
            _http.Replace = ("api/player/action", body);
            sync = api.PostActionSync(Spend(1000));
            Assert.Equal((false, body), (sync.Success, sync.Message));
        }
        Assert.Equal(3, errors.Count);

        // An ApiController whose SimpleAuth controller never logged in gets a 401 on GetPlayer
        // through OnError.
        var stranger = Api(new SimpleAuthController(_server.Url, _cache, _http));
        var strangerErrors = Errors(stranger);
        stranger.GetPlayer("", p => strangerErrors.Add("got a player"));
        Pump(() => strangerErrors.Count > 0);
        Assert.StartsWith("401", Assert.Single(strangerErrors));
    }

    [Theory]
    [InlineData(null, 0, null)]
    [InlineData("maps", 1, "api/maps")]
    [InlineData("ships/2", 1, "api/v1/static/ships")]
    public void LoadAll_ServesUnchangedCollectionsFromTheCache(string changed, int downloads, string url)
    {
        // A first full load fills the cache. Then ships/2 is overwritten with an entry named
        // Cached, which only a fresh download of the ships replaces.
        Load(new CommonData(), new List<string>());
        _cache.Set("ships/2", "{\"id\":2,\"name\":\"Cached\"}");
        // Setting a cached version to 1 makes that item differ from the server's version, so
        // LoadAll must fetch it again.
        if (changed != null)
        {
            var versions = JObject.Parse(_cache.Get("version"));
            versions[changed] = 1;
            _cache.Set("version", versions.ToString());
        }
        // Clearing the log leaves only the second load's requests to check.
        _http.Urls.Clear();

        var handbook = new CommonData();
        var names = new List<string>();
        // Expected downloads: none when nothing changed, one for maps, and one for ships/2, which
        // refetches the whole ships list from its own URL.
        Assert.Equal(downloads, Load(handbook, names));
        // Extra frames give any second completion call a chance to show up, but _completions must
        // stay at one.
        for (int i = 0; i < 20; i++)
        {
            Thread.Sleep(5);
            EngineHost.RunFrames(1);
        }
        // All 14 items still reach the data callback, the ones served from the cache included.
        Assert.Equal(14, names.Count);
        Assert.Equal(1, _completions);
        // Only when ships/2 was marked changed does the server's Frigate replace the cached entry.
        Assert.Equal(changed == "ships/2" ? "Frigate" : "Cached", handbook.Read<WarshipData>("ships/2").Name);
        Assert.Equal(new[] { "api/versions", url }.Where(u => u != null), _http.Urls.Select(u => u.Substring(_server.Url.Length)));
        Assert.Equal("Archipelago", handbook.Read<MapData>("maps/1").Name);
        // The version stored after the load is the server's, not the 1 written above. With nothing
        // changed, the check looks at maps.
        Assert.NotEqual(1, (int)JObject.Parse(_cache.Get("version"))[changed ?? "maps"]);
    }

    [Fact]
    public void LoadAll_ACollectionThatIsNotJsonReachesTheErrorCallback()
    {
        // The maps reply is replaced with text that isn't JSON. The error callback fires and
        // completion never does.
        _http.Replace = ("api/maps", "<html>");
        var errors = new List<string>();
        Api(new SimpleAuthController(_server.Url, _cache, _http)).LoadAll(_cache, c => { }, (n, d) => { }, () => _completions++, errors.Add);
        Pump(() => errors.Count > 0);
        Assert.Equal(0, _completions);
    }

    [Fact]
    public void PlayerData_NullChangesAndUnwritablePathsReject()
    {
        // PlayerData is built straight from the player file, with no API or auth behind it.
        var player = new PlayerData(NewPlayer());
        // A change returning null is refused, both as a Transaction and by Change, which then
        // returns null. An empty path and a path under the integer gold are refused too, so gold
        // stays at 20.
        Assert.False(player.Transaction<int?>("money/gold", g => null).Success);
        Assert.Null(player.Change<int?>("money/gold", g => null));
        Assert.False(player.Transaction<int>("", g => g).Success);
        Assert.False(player.Update("money/gold/purse", 1).Success);
        Assert.Equal(20, player.Read<int>("money/gold"));

        // Writing null to a whole ship is accepted and reads back as null.
        Assert.True(player.Update<StateShip>("ships/0", null).Success);
        Assert.Null(player.Read<StateShip>("ships/0"));
    }

    /// <summary>
    /// Worked cases from the levels file: 99 experience keeps level 1, 100 reaches level 2 with one
    /// event, and 5000 reaches level 5 with four events. Dropping from 700 to 100 gives level 2
    /// with no event.
    /// </summary>
    [Theory]
    [InlineData(0, 99, 0, 1)]
    [InlineData(0, 100, 1, 2)]
    [InlineData(0, 5000, 4, 5)]
    [InlineData(700, 100, 0, 2)]
    public void PlayerData_RaisesOneLevelEventPerLevelGained(int from, int to, int events, int level)
    {
        var player = new PlayerData(null, null, Handbook(), null);
        player.SetUser(NewPlayer());
        player.Read<int>("experience");
        var json = NewPlayer();
        json["experience"] = from;
        player.SetUser(json);
        // The listener is attached only after the second SetUser, so only the events of the Update
        // itself are counted.
        var updates = new List<string>();
        player.OnUpdate += updates.Add;

        player.Update("experience", to);
        Assert.Equal(events, updates.Count(u => u == "level"));
        Assert.Equal(level, player.Level);
    }

    [Theory]
    [InlineData("ships/0/flags", true)]
    [InlineData("ships/0/skins", true)]
    [InlineData("ships/0/battles", false)]
    public void PlayerData_FlagAndSkinUpdatesDropTheCachedShip(string path, bool dropped)
    {
        var player = new PlayerData(null, null, Handbook(), null);
        player.SetUser(NewPlayer());
        // Two reads give the same object, so PlayerData keeps a cached StateShip. An update to
        // flags or skins drops it and the next read builds a new one, while an update to battles
        // keeps it.
        var ship = player.Read<StateShip>("ships/0");
        Assert.Same(ship, player.Read<StateShip>("ships/0"));

        player.Update(path, JToken.Parse(path.EndsWith("battles") ? "3" : "[\"golden\"]"));
        Assert.Equal(dropped, !ReferenceEquals(ship, player.Read<StateShip>("ships/0")));
    }

    [Theory]
    [InlineData(EventLogic.BuyShip, true)]
    [InlineData(EventLogic.BuyShipPremium, true)]
    [InlineData(EventLogic.PlayerStatsUpdate, false)]
    public void PlayerData_ShipPurchaseEventsClearTheCache(EventLogic purchase, bool cleared)
    {
        var player = new PlayerData(null, null, Handbook(), null);
        player.SetUser(NewPlayer());
        var ship = player.Read<StateShip>("ships/0");

        // BuyShip and BuyShipPremium raised on App.EventsManager drop the cached ship;
        // PlayerStatsUpdate leaves it.
        App.EventsManager.Raise(purchase);
        Assert.Equal(cleared, !ReferenceEquals(ship, player.Read<StateShip>("ships/0")));
    }

    // ---- helpers ----

    /// <summary>Runs the main loop until done, for at most ten seconds of wall time.</summary>
    private static void Pump(Func<bool> done)
    {
        // Each RunUntil call runs the main loop for a bounded stretch, and the sleep between calls
        // lets HTTP replies land. The closing assert turns a timeout into a failed test.
        var deadline = DateTime.UtcNow.AddSeconds(10);
        while (!EngineHost.RunUntil(done, 100) && DateTime.UtcNow < deadline)
            Thread.Sleep(5);
        Assert.True(done(), "timed out");
    }

    private ApiController Api(IAuthController auth)
    {
        return new ApiController(_server.Url, _http, auth);
    }

    private ApiController GuestApi(out JObject player)
    {
        var auth = new UniversalAuthController(_server.Url, _cache, _http);
        player = Login(auth);
        return Api(auth);
    }

    private static JObject Login(AuthController auth, string token = null)
    {
        JObject player = null;
        // A null token means a guest login for UniversalAuthController, and the callback's result
        // is cast to JObject.
        auth.Login(token, p => player = (JObject)p);
        Pump(() => player != null);
        return player;
    }

    private static List<string> Fails(AuthController auth)
    {
        var fails = new List<string>();
        auth.OnFail += fails.Add;
        return fails;
    }

    private static List<string> Errors(ApiController api)
    {
        var errors = new List<string>();
        api.OnError += errors.Add;
        return errors;
    }

    private static bool Exists(GoogleAuthController google, string token)
    {
        bool? exists = null;
        // Blocks on CheckExist by pumping until the nullable result is set.
        google.CheckExist(token, e => exists = e);
        Pump(() => exists != null);
        return exists.Value;
    }

    private static ActionRequest Spend(int gold)
    {
        return new ActionRequest { Action = "spend", Params = new Dictionary<string, object> { { "kind", "gold" }, { "value", gold } } };
    }

    private int Load(CommonData handbook, List<string> names)
    {
        // count starts at -1, so a missing count callback shows. An error fails the test at once,
        // and Pump waits both for completion and for 14 distinct names.
        var count = -1;
        _completions = 0;
        Api(new SimpleAuthController(_server.Url, _cache, _http)).LoadAll(_cache, c => count = c,
            (name, data) => { names.Add(name); handbook.Add(name, data); }, () => _completions++, e => Assert.Fail(e));
        Pump(() => _completions > 0 && names.Distinct().Count() == 14);
        return count;
    }

    private JObject NewPlayer()
    {
        // The server's player template; the server's static data skips it as a collection.
        return JObject.Parse(File.ReadAllText(Path.Combine(_server.Store.DataDir, "player.json")));
    }

    private CommonData Handbook()
    {
        // Only levels is loaded, which is what PlayerData needs to work out Level.
        var handbook = new CommonData();
        handbook.Add("levels", JObject.Parse(File.ReadAllText(Path.Combine(_server.Store.DataDir, "levels.json"))));
        return handbook;
    }

    /// <summary>The game's HTTP connection, recording the URL of every request.</summary>
    private sealed class RecordingConnection : IHttpConnection
    {
        /// <summary>
        /// The real connection that every request is forwarded to.
        /// </summary>
        private readonly HttpConnection _http = new HttpConnection();
        public List<string> Urls { get; } = new List<string>();
        /// <summary>Answers to the URL ending in Url arrive with Body instead of what the server sent.</summary>
        public (string Url, string Body) Replace;

        /// <summary>
        /// An unset Replace has a null Url and matches nothing.
        /// </summary>
        private bool Replaced(string url) => Replace.Url != null && url.EndsWith(Replace.Url);

        public void SendGet(string url, Action<string> onSuccess, Action<string> onError)
        {
            Urls.Add(url);
            // Only this header-free GET and SendPostSync apply Replace. The success callback then
            // gets Replace.Body, while errors pass through unchanged.
            _http.SendGet(url, Replaced(url) ? body => onSuccess(Replace.Body) : onSuccess, onError);
        }

        public void SendGet(string url, string headerKey, string headerValue, Action<string> onSuccess, Action<string> onError)
        {
            Urls.Add(url);
            _http.SendGet(url, headerKey, headerValue, onSuccess, onError);
        }

        public void SendPost(string url, string body, Action<string> onSuccess, Action<string> onError)
        {
            Urls.Add(url);
            _http.SendPost(url, body, onSuccess, onError);
        }

        public void SendPost(string url, string body, string headerKey, string headerValue, Action<string> onSuccess, Action<string> onError)
        {
            Urls.Add(url);
            _http.SendPost(url, body, headerKey, headerValue, onSuccess, onError);
        }

        public Common.Client.ServerResponse SendPostSync(string url, string body, string headerKey, string headerValue)
        {
            Urls.Add(url);
            var response = _http.SendPostSync(url, body, headerKey, headerValue);
            // The status stays the server's; only the body text is swapped.
            if (Replaced(url))
                response.responseText = Replace.Body;
            return response;
        }
    }
}
