// Stand-in for the game server's account record: one player with its tokens.
using Newtonsoft.Json.Linq;

public class Account
{
    public string Id { get; set; }
    public string Username { get; set; }
    public string ExternalToken { get; set; }
    public string DeviceId { get; set; }
    public JObject Player { get; set; }
    public string AccessToken { get; set; }
    public DateTime AccessEnd { get; set; }
    public string RefreshToken { get; set; }
    public DateTime RefreshEnd { get; set; }
    public string ProfileToken { get; set; }
}
