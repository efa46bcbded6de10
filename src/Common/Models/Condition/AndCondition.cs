/*
 * A condition that holds only when every child condition holds.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Models.Data;

namespace Common.Models.Condition
{
	public class AndCondition : Condition
	{
		public List<Condition> Conditions { get; set; }

		public override bool Check(IPlayerData player)
		{
			// An empty list passes; a null list throws.
			return Conditions.All(condition => condition.Check(player));
		}
	}
}
