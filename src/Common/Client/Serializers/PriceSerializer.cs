using System;
using Common.Models.Price;
using Newtonsoft.Json.Linq;

namespace Common.Client.Serializers
{
	/// <summary>
	/// Chooses the price class from the JSON "type" value; unknown types become DefaultPrice.
	/// </summary>
	public class PriceSerializer : JsonCreationConverter<Price>
	{
		protected override Price Create(Type objectType, JObject data)
		{
			switch (data ["type"].ToString ()) {
				case "money":
					return new MoneyPrice ();
				case "counter":
					return new CounterPrice ();
				case "and":
					return new AndPrice ();
				default:
					return new DefaultPrice ();
			}
		}
	}
}
