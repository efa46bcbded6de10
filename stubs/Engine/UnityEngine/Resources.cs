// Stands in for UnityEngine.Resources: assets read from <app folder>/Resources/<path>.json or .txt; sprites are blank placeholders.
using System;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new SerializedFieldResolver()
        };

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        /// <summary>
        /// Each call builds a new object; Unity gives back the same asset on repeated loads of one
        /// path.
        /// </summary>
        private static Object Load(string path, Type type)
        {
            string assetName = Path.GetFileName(path);
            // Any path gives a sprite here, even one with no file; Unity returns null for a
            // missing asset.
            if (typeof(Sprite).IsAssignableFrom(type))
            {
                return new Sprite { name = assetName };
            }
            string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string file = Array.Find(new[] { basePath + ".json", basePath + ".txt" }, File.Exists);
            if (file == null)
            {
                return null;
            }
            string text = File.ReadAllText(file);
            if (typeof(TextAsset).IsAssignableFrom(type))
            {
                return new TextAsset(text) { name = assetName };
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var asset = (ScriptableObject)JsonConvert.DeserializeObject(text, type, Settings);
                asset.name = assetName;
                asset.Loaded();
                return asset;
            }
            return null;
        }

        private sealed class SerializedFieldResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                if (member is FieldInfo && member.IsDefined(typeof(SerializeField), true))
                {
                    property.Readable = true;
                    property.Writable = true;
                }
                return property;
            }

            protected override System.Collections.Generic.List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = base.GetSerializableMembers(objectType);
                for (var t = objectType; t != null; t = t.BaseType)
                {
                    foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsDefined(typeof(SerializeField), true) && !members.Contains(field))
                        {
                            members.Add(field);
                        }
                    }
                }
                return members;
            }
        }
    }
}
