/*
 * Picks the concrete Condition subclass from a JSON object's "type" field, so the shared creation
 * converter can then fill in the remaining properties. A type string that matches no case falls
 * back to a plain Condition, whose Check returns true.
 */
using Common.Client;
using Warship.Models.Conditions;
using Common.Models.Condition;
using Newtonsoft.Json.Linq;
using System;
using Newtonsoft.Json;

namespace Common.Client.Serializers
{
	class ConditionSerializer : JsonCreationConverter<Condition> 
	{
		protected override Condition Create ( System.Type objectType, JObject data ) 
		{
			// A missing "type" key makes the indexer return null, and the ToString call then
			// throws.
			switch(data ["type"].ToString()) {
				case ConditionTypes.And:
					return new AndCondition{ Type = ConditionTypes.And };
				case ConditionTypes.Level:
					return new LevelCondition();
				case ConditionTypes.Period:
					return new PeriodCondition();
				case ConditionTypes.Hull:
					return new HullCondition();
				case ConditionTypes.Sail:
					return new SailCondition();
				case ConditionTypes.Handweel:
					return new HandweelCondition();
				case ConditionTypes.NotShip:
					return new NotShipCondition();
				case ConditionTypes.BattlesModulo:
					return new Modulo();
				case ConditionTypes.Bool:
					return new BoolCondition();
				case ConditionTypes.Date:
					return new DateCondition();
				// The fallback means a misspelled type silently becomes a condition that always
				// passes.
				default:					
					return new Condition();									
			}            
		}
	}
}
