/*
 * Chooses the concrete Counter subclass from the JSON "type" field before the base converter
 * populates it. "max", "reset", "autoreset" and "timer" map to their counters, and anything else
 * becomes a DefaultCounter, whose methods throw.
 */
using System;
using Common.Client;
using Warship.Models.Conditions;
using Common.Models.Condition;
using Newtonsoft.Json.Linq;
using Common.Models.Counter;
using Newtonsoft.Json;

namespace Common.Client.Serializers
{
	class CounterSerializer : JsonCreationConverter<Counter>
	{
		protected override Counter Create ( System.Type objectType, JObject data )
		{
			switch (data ["type"].ToString ()) {
			case "max":
					return new MaxCounter ();
			case "reset":
				return new ResetCounter ();
			case "autoreset":
				return new AutoresetCounter ();
			case "timer":
					return new TimerCounter ();
			default: 
				return new DefaultCounter();
			}						
		}
	}
}
