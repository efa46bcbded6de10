/*
 * Base condition and fallback for unknown types: it passes every check unless a subclass overrides
 * Check.
 */
using System.Collections.Generic;
using Common.Models.Data;

namespace Common.Models.Condition
{
	public class Condition : ICondition
	{
		public string Type {get; set;}

		public Condition() {}

		public Condition (IDictionary<string, object> data)
		{
			Type = (string)data ["type"];
		}

		public virtual bool Check(IPlayerData player)
		{
			return true;
		}
	}
}
