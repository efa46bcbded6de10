using Common.Models.CommonResources;
using Common.Models.Data;

namespace Common.Models.CommonResources
{
	/// <summary>
	/// A resource whose value is computed for a given player.
	/// </summary>
	public abstract class Resource
	{
		// Get current resource value for current player
		public abstract int GetValue(IPlayerData player);               
		// Change resource value for current player
		public abstract void Change(IPlayerData player, int count);		            
	}
}
