// Stands in for Utf8Json.JsonSerializer: public fields and properties under their declared names, through Newtonsoft.Json.
using Newtonsoft.Json;

namespace Utf8Json
{
    public static class JsonSerializer
    {
        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static string ToJsonString<T>(T value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
