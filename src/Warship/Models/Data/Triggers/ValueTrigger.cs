using Common.Models.Data;

namespace Warship.Models.Data.Triggers
{
    /// <summary>
    /// Holds when the player's number at Path has reached Value; a missing number counts as 0.
    /// </summary>
    public class ValueTrigger : Trigger
    {
        public string Path { get; set; }
        public int Value { get; set; }

        public override bool Check(IPlayerData player)
        {
            return (player.Read<int?>(Path) ?? 0) >= Value;
        }
    }
}
