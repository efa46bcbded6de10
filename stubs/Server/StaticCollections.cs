// Stand-in for the game server's static data: every data/*.json that is a collection, with versions taken from the content.
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class StaticCollections
{
    private static readonly string[] NotCollections = { "player", "users", "servers" };
    private readonly Dictionary<string, JToken> _collections = new Dictionary<string, JToken>();

    public StaticCollections(string dataDir)
    {
        foreach (var file in Directory.GetFiles(dataDir, "*.json"))
        {
            var name = Path.GetFileNameWithoutExtension(file);
            if (!NotCollections.Contains(name) && !name.StartsWith("shipyard"))
                _collections[name] = JToken.Parse(File.ReadAllText(file));
        }
    }

    public JToken Get(string name)
    {
        return _collections.TryGetValue(name, out var collection) ? collection : null;
    }

    /// <summary>
    /// The ships in id order; DataLoader expects the ship at index i to have id i.
    /// </summary>
    public JArray Ships => (JArray)Get("ships");

    /// <summary>
    /// A version for each collection and one for each ship (array "ships"), changing whenever the content changes.
    /// </summary>
    public JObject Versions()
    {
        var versions = new JObject { ["_id"] = "versions" };
        foreach (var pair in _collections.Where(p => p.Key != "ships"))
            versions[pair.Key] = Version(pair.Value);
        versions["ships"] = new JArray(Ships.Select(Version));
        return versions;
    }

    private static int Version(JToken content)
    {
        var hash = SHA256.HashData(Encoding.UTF8.GetBytes(content.ToString(Formatting.None)));
        return BitConverter.ToInt32(hash, 0) & int.MaxValue;
    }
}
