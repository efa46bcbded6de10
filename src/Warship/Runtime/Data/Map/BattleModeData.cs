/*
 * Battle mode settings held as plain properties; this type only carries the values and neither
 * checks nor converts them, so their units and valid ranges are set wherever they are read.
 */
using System.Collections.Generic;

namespace Warship.Runtime.Data.Map
{
    public class BattleModeData
    {
        public bool Bots { get; set; }
        public bool FriendlyFire { get; set; }
        public int MatchTime { get; set; }
        public int MaxPlayers { get; set; }
        public int MinPlayers { get; set; }
        public int MoraleDec { get; set; }
        public int GatheringTime { get; set; }
        public int LoadingTime { get; set; }
        public int StartTime { get; set; }
        public List<int> Fleet { get; set; }
    }
}
