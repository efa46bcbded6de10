/*
 * A stored battle record that sorts by FinishTime, so sorting a list of records puts them in
 * chronological order, earliest first.
 */
using System;
using Newtonsoft.Json;
using Warship.Runtime.Entity.Ship;

namespace Warship.Runtime.IO
{
    public class BattleStoreResult : IComparable<BattleStoreResult>
    {
        public DateTime FinishTime { get; set; }

        public int Ship { get; set; }
        
        public int Mode { get; set; }

        public BattleStatistics Stats { get; set; }

        public int CompareTo(BattleStoreResult other)
        {
            if (ReferenceEquals(this, other)) return 0;
            // A null record compares as smaller, so nulls sort before any record. The same
            // instance compares as equal without reading FinishTime.
            if (ReferenceEquals(null, other)) return 1;
            return FinishTime.CompareTo(other.FinishTime);
        }
    }
}
