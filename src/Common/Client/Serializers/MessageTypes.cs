/*
 * Declares a single message type string constant, "top_award".
 */
namespace Common.Client.Serializers
{
	public class MessageTypes
	{
		public const string TopAward = "top_award";
	}	
}
