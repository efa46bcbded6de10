/*
 * Supplies the JSON converter with an empty reward object whose class matches the "type" field of
 * the incoming object.
 */
using System;
using Common.Models.Reward;
using Newtonsoft.Json.Linq;
using Warship.Models.Rewards;

namespace Common.Client.Serializers
{
	/// <summary>
	/// Chooses the reward class from the JSON "type" value; unknown types fail the read.
	/// </summary>
	public class RewardSerializer : JsonCreationConverter<Reward>
	{
		protected override Reward Create(Type objectType, JObject data)
		{
			// The match is exact and case-sensitive, so "Money" throws NotSupportedException. An
			// object without a "type" field gives a null token, and ToString then throws
			// NullReferenceException.
			switch (data ["type"].ToString ()) {
				case "money":
					return new MoneyReward ();
				case "experience":
					return new ExperienceReward ();
				case "and":
					return new AndReward ();
				case "random":
					return new RandomReward ();
				case "weight":
					return new WeightReward ();
				case "battle_damage":
					return new BattleDamageReward ();
				case "premium":
					return new PremiumReward ();
				case "ship_buy":
					return new ShipBuyReward ();
				default:
					throw new NotSupportedException ();
			}
		}
	}
}
