/*
 * Holds one shared Newtonsoft configuration: camel-case property names, null values omitted, and
 * custom converters that choose concrete subclasses for polymorphic models. The static constructor
 * builds the converter list and calls Initialize, which replaces both the settings and the
 * serializer together, so a later Initialize call changes every conversion after it. The string
 * methods use Settings and the others use Serializer, and both carry the same converters. The
 * creation converters only read; serializing a value one of them matches throws
 * NotSupportedException.
 */
using Common.Client;
using System.IO;
using System.Text;
using System;
using UnityEngine;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Warship.Models.Data.Levels;

namespace Common.Client.Serializers
{	
	public class Json
	{
		static JsonSerializer Serializer;
		static JsonSerializerSettings Settings;

		static Json()
		{
			var converters = new JsonConverterCollection();
			// Newtonsoft uses the first converter whose CanConvert matches, so order matters only
			// if two of these accept the same type.
			converters.Add(new TriggerSerializer());
			converters.Add(new MessageSerializer());
			converters.Add(new LevelsSerializer());
			converters.Add(new CounterSerializer());
			converters.Add(new ConditionSerializer());
			converters.Add(new PriceSerializer());
			converters.Add(new RewardSerializer());
			converters.Add(new EffectSerializer());
			converters.Add(new ShopSerializer());
			converters.Add(new ChestsSerializer());
			Initialize(converters);
		}

		public static void Initialize(JsonConverterCollection converters)
		{
			Settings = new JsonSerializerSettings {
				ContractResolver = new CamelCasePropertyNamesContractResolver(),
				Converters = converters,
				NullValueHandling = NullValueHandling.Ignore
			};
			Serializer = JsonSerializer.Create(Settings);
		}

		public static string Serialize(object data)
		{
			return JsonConvert.SerializeObject(data, Settings);
		}

		/// <summary>
		/// The bytes are decoded as UTF-8, and the method returns null both for JSON null and when
		/// the result isn't a T.
		/// </summary>
		public static T Deserialize<T>(byte[] data) where T : class
		{
			using (var stream = new MemoryStream(data))
			{
				using (var reader = new StreamReader(stream, Encoding.UTF8))
				{
					return Serializer.Deserialize(reader, typeof(T)) as T;
				}
			}
		}

		public static T Deserialize<T>(string data)
		{
			return JsonConvert.DeserializeObject<T>(data, Settings);
		}

		public static object Deserialize(string data)
		{
			return JsonConvert.DeserializeObject(data, Settings);
		}

		public static JToken FromObject(object data)
		{
			return JToken.FromObject(data, Serializer);
		}

		/// <summary>
		/// Returns default(T) for a null token and on any conversion error. The error is logged to
		/// the Unity console and, if onError is given, its message is passed there.
		/// </summary>
		public static T ToObject<T>(JToken data, Action<string> onError = null)
		{
			try {
				if (data != null) {
					return data.ToObject<T>(Serializer);
				}
			} catch (Exception e) {
				Debug.LogError(e.Message + " " + e.StackTrace);
				if (onError != null) {
					onError(e.Message);
				}
			}
			return default(T);
		}

		/// <summary>
		/// Calls ToObject without the shared serializer, so the converters and settings configured
		/// here aren't passed to it.
		/// </summary>
		internal static T ToRawObject<T>(JToken data)
		{
			return data.ToObject<T>();
		}
	}

	/// <summary>
	/// Base for converters that pick a concrete type from the raw JSON: Create returns an empty
	/// instance, then ReadJson has the serializer populate its properties from the same JSON, so
	/// subclasses only decide the type.
	/// </summary>
	public abstract class JsonCreationConverter<T> : JsonConverter 
	{
		protected abstract T Create(Type objectType, JObject jsonObject);

		public override bool CanConvert(Type objectType)		
		{
			// Matches T and every type assignable to it, so a converter for Condition also handles
			// properties declared as its subclasses.
			return typeof(T).IsAssignableFrom(objectType);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// The whole object is loaded first so Create can inspect fields such as "type"; a
			// fresh reader over that object then feeds Populate.
			JObject jObject = JObject.Load(reader);
			T target = Create(objectType, jObject);
			serializer.Populate(jObject.CreateReader(), target);
			return target;
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotSupportedException();
		}		
	}

	/// <summary>
	/// Keys are level numbers and each must parse as an int, or int.Parse throws. Max is the entry
	/// count, not the largest key: keys "1" to "5" give Max 5, and so would keys "10" to "14".
	/// </summary>
	public class LevelsSerializer : JsonCreationConverter<LevelsData>
	{
		protected override LevelsData Create(Type objectType, JObject data)
		{
			var result = new LevelsData ();
			foreach (var item in data) {
				result.Add (int.Parse (item.Key), Json.ToObject<LevelData> (item.Value));
			}
			result.Max = result.Count;
			return result;
		}
	}
}
