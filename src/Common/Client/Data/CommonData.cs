using Common.Client.Extension;
using Common.Models.Data;
using Newtonsoft.Json.Linq;

namespace Common.Client.Data
{
    /// <summary>
    /// The game's static data: the collections loaded by ApiController.LoadAll, read by path
    /// ("ships/3/firingSectors"). A collection named "ships/3" becomes the entry "3" of "ships".
    /// </summary>
    public class CommonData : ICommonData
    {
        private readonly JObject _data = new JObject();

        public void Add(string name, JContainer collection)
        {
            _data.SetField(name, collection);
        }

        public T Read<T>(string path)
        {
            return _data.GetField<T>(path);
        }
    }
}
