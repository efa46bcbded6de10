/*
 * Base for resource definitions: Path locates the player's stored value, and Maximum and Default
 * bound it. Subclasses read the value or change it, reporting the change as a transaction result.
 */
using Common.Models.CommonResources;
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.CommonResources
{
	public abstract class ResourceData
	{
		public string Path {get;set;}
		public int Maximum {get;set;}
		public int Default {get;set;}
		// Static get resource value 
		public abstract int GetValue(IPlayerData player);             
		// Static change resource value
		public abstract ITransactionResult Change(IPlayerData player, int count);    
	}
}
