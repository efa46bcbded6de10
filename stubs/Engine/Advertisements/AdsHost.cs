// Stands in for the ads service: the host side that decides readiness and the next result and records the placements shown.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public static class AdsHost
    {
        public static ShowResult NextResult { get; set; } = ShowResult.Finished;

        public static bool Ready { get; set; } = true;

        public static List<string> Shown { get; } = new List<string>();

        public static void Reset()
        {
            NextResult = ShowResult.Finished;
            Ready = true;
            Shown.Clear();
        }
    }
}
