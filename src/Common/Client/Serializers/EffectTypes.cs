/*
 * The "type" strings EffectSerializer recognises; any other string makes it throw.
 */
namespace Common.Client.Serializers
{
	public class EffectTypes
	{
		public const string And = "and";
		public const string Ship = "ship";
		public const string BattleReward = "battle_reward";
	}	
}
