/*
 * Groups the four firing sectors of a ship.
 */
namespace Warship.Runtime.Data.Ship
{
    public class FiringSectors
    {
        public FiringSector Front { get; set; }
        public FiringSector Back { get; set; }
        public FiringSector Left { get; set; }
        public FiringSector Right { get; set; }

        /// <summary>
        /// Sum of the four CannonCount values; throws NullReferenceException when any sector is
        /// unset.
        /// </summary>
        public int GetTotalCannons()
        {
            return Front.CannonCount + Back.CannonCount + Left.CannonCount + Right.CannonCount;
        }
    }
}
