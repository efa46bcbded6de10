using System;
using Common.Models.Data;

namespace Warship.Models.State.Resources
{
    /// <summary>
    /// Premium account (player "premium"), active until End.
    /// </summary>
    public class Premium
    {
        public DateTime End { get; set; }

        public bool IsActive(IPlayerData player)
        {
            return End > player.Now;
        }
    }
}
