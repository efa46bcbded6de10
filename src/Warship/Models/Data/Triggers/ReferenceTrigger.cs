using Common.Models.Data;

namespace Warship.Models.Data.Triggers
{
    /// <summary>
    /// Holds when the trigger kept in static data at Reference holds.
    /// </summary>
    public class ReferenceTrigger : Trigger
    {
        public string Reference { get; set; }

        public override bool Check(IPlayerData player)
        {
            var trigger = player.StaticData.Read<Trigger>(Reference);
            return trigger != null && trigger.Check(player);
        }
    }
}
