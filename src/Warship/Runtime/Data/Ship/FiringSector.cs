/*
 * Settings of one firing sector; BroadsidesEntity sizes each side's set of reload slots from
 * CannonCount.
 */
namespace Warship.Runtime.Data.Ship
{
    public class FiringSector
    {
        public int Width { get; set; }
        public int StartAngle { get; set; }
        public int EndAngle { get; set; }
        public int CannonCount { get; set; }
        public int ActivationTime { get; set; }
    }
}
