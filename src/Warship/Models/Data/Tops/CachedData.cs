/*
 * Holds a cache name, a path, the end of the first period and its length. GetValue returns 0
 * unless a subclass overrides it.
 */
using System;
using Common.Models.Data;

namespace Warship.Models.Data.Tops
{
    public class CachedData
    {
        public string Cache { get; set; }
        public string Path { get; set; }
        public DateTime FirstEnd { get; set; }
        public int Period { get; set; }

        public virtual int GetValue(IPlayerData player)
        {
            return 0;
        }
    }

    public class EndTimeCachedData
    {

    }
}
