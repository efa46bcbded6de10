/*
 * Abstract base for counters: each one reads a player's value and changes it by an increment,
 * reporting the change as a transaction result.
 */
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Counter
{
	public abstract class Counter : ICounter
	{		
		public string Type { get; set; }
			
		protected Counter() {}		
		
		public abstract int GetValue (IPlayerData player);
		public abstract ITransactionResult Change(IPlayerData player, int increment);
	}
}
