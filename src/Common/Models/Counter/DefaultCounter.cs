/*
 * Fallback counter for unknown JSON types: reading or changing it throws NotSupportedException, so
 * a misconfigured counter fails when first used.
 */
using System;
using Common.Models.Counter;
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Counter
{
	public class DefaultCounter : Counter
	{
		public override int GetValue(IPlayerData player)
		{
			throw new NotSupportedException ();
		}

		public override ITransactionResult Change(IPlayerData player, int increment)
		{
			throw new NotSupportedException ();
		}
	}
}
