// Stand-in for the game server's database: accounts, tokens and players (JObject) in memory; new players copied from data/player.json.
using System.Security.Cryptography;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

public class PlayerStore
{
    private static readonly TimeSpan AccessLifetime = TimeSpan.FromHours(1);
    private static readonly TimeSpan RefreshLifetime = TimeSpan.FromDays(30);
    private readonly List<Account> _accounts = new List<Account>();
    private readonly JObject _newPlayer;

    public PlayerStore(string dataDir)
    {
        DataDir = dataDir;
        _newPlayer = JObject.Parse(File.ReadAllText(Path.Combine(dataDir, "player.json")));
    }

    public string DataDir { get; }

    public List<Account> Accounts
    {
        get { lock (_accounts) return _accounts.ToList(); }
    }

    public Account Create(string name)
    {
        var account = new Account { Id = NewToken(12), ProfileToken = NewToken(16) };
        account.Player = (JObject)_newPlayer.DeepClone();
        account.Player["_id"] = account.Id;
        account.Player["name"] = name ?? "Guest " + account.Id.Substring(0, 6);
        lock (_accounts) _accounts.Add(account);
        return account;
    }

    public Account Find(Func<Account, bool> match)
    {
        lock (_accounts) return _accounts.FirstOrDefault(match);
    }

    /// <summary>
    /// The account whose unexpired access token is in the "Authorization: Bearer ..." header, or null.
    /// </summary>
    public Account FindByBearer(HttpRequest request)
    {
        var token = Bearer(request);
        return token == null ? null : Find(a => a.AccessToken == token && a.AccessEnd > DateTime.UtcNow);
    }

    /// <summary>
    /// The player of the account named by an Authorization header value ("Bearer ..."), or null.
    /// </summary>
    public JObject FindByHeader(string authorization)
    {
        var token = Bearer(authorization);
        return token == null ? null : Find(a => a.AccessToken == token && a.AccessEnd > DateTime.UtcNow)?.Player;
    }

    public static string Bearer(HttpRequest request)
    {
        return Bearer(request.Headers.Authorization.ToString());
    }

    private static string Bearer(string header)
    {
        return header != null && header.StartsWith("Bearer ") ? header.Substring(7) : null;
    }

    /// <summary>
    /// New access and refresh tokens for the account, as the "tokens" object of a login answer.
    /// </summary>
    public JObject IssueTokens(Account account)
    {
        account.AccessToken = NewToken(24);
        account.RefreshToken = NewToken(24);
        account.AccessEnd = DateTime.UtcNow + AccessLifetime;
        account.RefreshEnd = DateTime.UtcNow + RefreshLifetime;
        return new JObject
        {
            ["access_token"] = account.AccessToken,
            ["refresh_token"] = account.RefreshToken,
            ["expires_in"] = (long)AccessLifetime.TotalSeconds,
            ["refresh_expires_in"] = (long)RefreshLifetime.TotalSeconds
        };
    }

    private static string NewToken(int bytes)
    {
        return Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes)).ToLowerInvariant();
    }
}
