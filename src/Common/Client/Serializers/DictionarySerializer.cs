/*
 * Builds a dictionary-like model from a JSON object, converting each property value to TElem
 * through Json.ToObject and keying it by property name.
 */
using System.Collections.Generic;
using System;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace Common.Client.Serializers
{
	public class DictionarySerializer<T, TElem> : JsonCreationConverter<T> 
	{
		protected override T Create (System.Type objectType, JObject data)
		{
			var result = Activator.CreateInstance<T>();
			// T must implement IDictionary<string, TElem>; otherwise map is null and the first Add
			// throws.
			var map = result as IDictionary<string, TElem>;
			foreach (var item in data) {
				if (item.Key == "_id") {
					continue;
				}
				map.Add (item.Key, Json.ToObject<TElem> (item.Value));
			}
			return result;
		}
	}
}
