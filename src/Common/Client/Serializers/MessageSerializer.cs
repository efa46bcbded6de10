using System;
using Common.Models.Messages;
using Newtonsoft.Json.Linq;

namespace Common.Client.Serializers
{
	/// <summary>
	/// Chooses the message class from the JSON "type" value; unknown types become a plain Message.
	/// </summary>
	public class MessageSerializer : JsonCreationConverter<Message>
	{
		protected override Message Create(Type objectType, JObject data)
		{
			switch (data ["type"].ToString ()) {
				case MessageTypes.TopAward:
					return new TopAwardMessage ();
				default:
					return new Message ();
			}
		}
	}
}
