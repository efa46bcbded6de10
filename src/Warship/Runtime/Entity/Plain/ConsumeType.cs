/*
 * Consumable a player uses in battle, passed to Consume and OnConsume.
 */
namespace Warship.Runtime.Entity.Plain
{
    public enum ConsumeType : byte
    {
        Plank = 0,
        Sailcloth = 1,
        SpeedBuff = 2
    }
}
