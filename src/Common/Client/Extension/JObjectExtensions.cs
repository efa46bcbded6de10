using Common.Client.Serializers;
using Newtonsoft.Json.Linq;

namespace Common.Client.Extension
{
    /// <summary>
    /// Reads and writes JSON values by "a/b/c" paths; a number step indexes an array.
    /// </summary>
    public static class JObjectExtensions
    {
        /// <summary>
        /// Converts with the game's converters; an absent value gives default(T).
        /// </summary>
        public static T GetField<T>(this JObject o, string path)
        {
            return o.GetField<T>(path.Split('/'));
        }

        public static T GetField<T>(this JObject o, string[] path)
        {
            JToken token = o;
            foreach (var key in path)
            {
                token = Child(token, key);
                if (token == null)
                    return default(T);
            }
            return Json.ToObject<T>(token);
        }

        /// <summary>
        /// Creates missing objects on the way. A null value removes an object's field. Returns
        /// false when the way runs through a value that is not an object or an array.
        /// </summary>
        public static bool SetField(this JObject o, string path, JToken value)
        {
            var keys = path.Split('/');
            JToken parent = o;
            for (var i = 0; i < keys.Length - 1; i++)
            {
                var child = Child(parent, keys[i]);
                if (child == null || child.Type == JTokenType.Null)
                {
                    var parentObject = parent as JObject;
                    if (parentObject == null)
                        return false;
                    child = new JObject();
                    parentObject[keys[i]] = child;
                }
                parent = child;
            }
            var last = keys[keys.Length - 1];
            var obj = parent as JObject;
            if (obj != null)
            {
                if (value == null)
                    obj.Remove(last);
                else
                    obj[last] = value;
                return true;
            }
            var array = parent as JArray;
            int index;
            if (array != null && int.TryParse(last, out index) && index >= 0 && index < array.Count)
            {
                array[index] = value ?? JValue.CreateNull();
                return true;
            }
            return false;
        }

        private static JToken Child(JToken token, string key)
        {
            var obj = token as JObject;
            if (obj != null)
                return obj[key];
            var array = token as JArray;
            int index;
            if (array != null && int.TryParse(key, out index) && index >= 0 && index < array.Count)
                return array[index];
            return null;
        }
    }
}
