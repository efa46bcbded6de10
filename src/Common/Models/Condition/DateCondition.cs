/*
 * Passes while the player's time is strictly after StartDate and before EndDate; an EndDate of
 * DateTime.MinValue means no end.
 */
using System;
using Common.Models.Data;

namespace Common.Models.Condition
{
	public class DateCondition : Condition
	{
		public DateTime StartDate { get; set; }
		public DateTime EndDate { get; set; }

		public override bool Check(IPlayerData player)
		{
			var now = player.Now;
			var start = now > StartDate;
			var end = EndDate <= DateTime.MinValue || now < EndDate;
			return start && end;
		}
	}
}
