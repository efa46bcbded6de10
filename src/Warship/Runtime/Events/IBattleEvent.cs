/*
 * An event that packs itself into bytes and fills itself back in from them.
 */
namespace Warship.Runtime.Events
{
    public interface IBattleEvent
    {
        byte[] Serialize();

        void Deserialize(byte[] data);
    }
}
