/*
 * Chooses the concrete Effect subclass from the JSON "type" field ("ship", "battle_reward" or
 * "and") before the base converter populates it. Any other type throws NotSupportedException
 * instead of falling back to a default.
 */
using System;
using Common.Client;
using Warship.Models.Conditions;
using Common.Models.Condition;
using Newtonsoft.Json.Linq;
using Warship.Models.Data.Effects;
using Newtonsoft.Json;

namespace Common.Client.Serializers
{
	public class EffectSerializer : JsonCreationConverter<Effect> 
	{
		protected override Effect Create ( System.Type objectType, JObject data ) 
		{
			switch(data ["type"].ToString()) {
				case EffectTypes.Ship:
					return new ShipEffect ();
				case EffectTypes.BattleReward:
					return new BattleRewardEffect();
				case EffectTypes.And:
					return new AndEffect { Type = EffectTypes.And };
				default:					
					throw new NotSupportedException();				
			}            
		}
	}
}
