using System;
using Newtonsoft.Json.Linq;
using Warship.Models.Data.Triggers;

namespace Common.Client.Serializers
{
	/// <summary>
	/// Chooses the trigger class from the JSON "type" value; unknown types fail the read.
	/// </summary>
	public class TriggerSerializer : JsonCreationConverter<Trigger>
	{
		protected override Trigger Create(Type objectType, JObject data)
		{
			switch (data ["type"].ToString ()) {
				case "reference":
					return new ReferenceTrigger ();
				case "value":
					return new ValueTrigger ();
				default:
					throw new NotSupportedException ();
			}
		}
	}
}
