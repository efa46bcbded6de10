/*
 * Base class for gameplay events. It holds the event code, a sequence number and the sender's
 * player id, and each subclass defines its own byte layout.
 */
namespace Warship.Runtime.Events
{
    public abstract class BattleEvent : IBattleEvent
    {
        protected BattleEvent(GameplayEvents eventCode)
        {
            EventCode = eventCode;
        }

        public abstract byte[] Serialize();

        public abstract void Deserialize(byte[] data);

        public GameplayEvents EventCode { get; protected set; }

        public ushort SequenceNumber { get; set; }

        public byte PlayerId { get; set; }
        
        public static bool GetReliableSettings(short subCode)
        {
            // When the code is not in the table, TryGetValue leaves result at false, so unlisted
            // codes return false.
            ReliabilitySettings.Reliabilities.TryGetValue(subCode, out var result);

            return result;
        }
    }
}
