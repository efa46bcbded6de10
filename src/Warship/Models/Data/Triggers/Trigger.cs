using Common.Models.Data;

namespace Warship.Models.Data.Triggers
{
    /// <summary>
    /// Base for achievement triggers, read by type from the static "triggers".
    /// </summary>
    public abstract class Trigger
    {
        public string Type { get; set; }

        public abstract bool Check(IPlayerData player);
    }
}
