namespace Warship.Runtime.Events
{
    public interface IBattleEvent
    {
        byte PlayerId { get; set; }

        byte[] Serialize();

        void Deserialize(byte[] data);
    }
}
