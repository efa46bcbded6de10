/*
 * Holds the table that BattleEvent.GetReliableSettings consults. It maps event codes to a
 * reliability flag, and every listed event is marked true.
 */
using System.Collections.Generic;

namespace Warship.Runtime.Events
{
    public struct ReliabilitySettings
    {
        /// <summary>
        /// Any code missing here, such as StatsEvent or a code wrapped in EmptyEvent, makes
        /// GetReliableSettings return false. The dictionary is a public static field, so code can
        /// change it at runtime.
        /// </summary>
        public static Dictionary<short, bool> Reliabilities = new Dictionary<short, bool>
        {
            {(int) GameplayEvents.HitEvent, true},
            {(int) GameplayEvents.ShootEvent, true},
            {(int) GameplayEvents.OnConsumeEvent, true},
            {(int) GameplayEvents.ConsumeEvent, true},
            {(int) GameplayEvents.HealthEvent, true},
            {(int) GameplayEvents.DestroyEvent, true},
            {(int) GameplayEvents.FinishEvent, true},
            {(int) GameplayEvents.LeaveEvent, true},
        };
    }
}
