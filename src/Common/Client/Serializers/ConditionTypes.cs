/*
 * String constants for the "type" values that ConditionSerializer switches on; any other string
 * deserializes as a plain Condition.
 */
namespace Common.Client.Serializers
{
	public class ConditionTypes
	{
		public const string And = "and";
		public const string Level = "level";
		public const string Hull = "hull";
		public const string Sail = "sail";
		public const string Handweel = "handweel";
		public const string Period = "period";
		public const string NotShip = "not_ship";
		public const string BattlesModulo = "battles_modulo";
		public const string Bool = "bool";
		public const string Date = "date";
	}	
}
