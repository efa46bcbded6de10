// Stand-in server's helper: reads and writes the player's JSON by "a/b/c" paths, as the game's client does.
using Newtonsoft.Json.Linq;

public static class JsonPath
{
    public static JToken Get(JObject root, string path)
    {
        JToken token = root;
        foreach (var key in path.Split('/'))
        {
            token = (token as JObject)?[key];
            if (token == null)
                return null;
        }
        return token.Type == JTokenType.Null ? null : token;
    }

    public static void Set(JObject root, string path, JToken value)
    {
        var keys = path.Split('/');
        var parent = root;
        for (var i = 0; i < keys.Length - 1; i++)
        {
            if (parent[keys[i]] is not JObject child)
                parent[keys[i]] = child = new JObject();
            parent = child;
        }
        parent[keys[^1]] = value;
    }
}
