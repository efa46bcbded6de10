/*
 * Keeps a rolling list of per-battle accuracies and gives the pooled hit ratio over it.
 */
using System.Collections.Generic;

namespace Assets.Pirates.Scripts.Statistics
{
    public class BattlesAccuracyStatistics
    {
        public List<BattleAccuracy> Battles { get; set; } = new List<BattleAccuracy>();

        public double GetAccuracy()
        {
            var hits = 0;
            var shoots = 0;
            foreach (var battle in Battles)
            {
                hits += battle.hits;
                shoots += battle.shoots;
            }
            // The totals are pooled, not averaged: battles of 3/10 and 1/2 give 4/12 ≈ 0.33 rather
            // than 0.4, and zero shots give 0.
            return shoots > 0 ? (double) hits / shoots : 0;
        }

        public void AddAccuracy(BattleAccuracy accuracy, int maxBattles)
        {
            Battles.Add(accuracy);
            // Drops the oldest entries first; with maxBattles 5 and a sixth entry added, the entry
            // at index 0 goes.
            if (Battles.Count > maxBattles)
                Battles.RemoveRange(0, Battles.Count - maxBattles);
        }
    }
}
