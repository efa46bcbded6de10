/*
 * Win and kill counts kept for one game mode.
 */
namespace Warship.Models.State
{
    public class ModeStatistic
    {
        public int Wins { get; set; }
        public int Kills { get; set; }
    }
}
