/*
 * Binds the generic dictionary converter to Chests, with each entry read as ChestData.
 */
using Warship.Models.Data.Chest;

namespace Common.Client.Serializers
{
	public class ChestsSerializer : DictionarySerializer<Chests, ChestData>
	{
		public ChestsSerializer () {}	
	}
}
