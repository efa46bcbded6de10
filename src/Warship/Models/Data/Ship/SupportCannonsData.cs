namespace Warship.Models.Data.Ship
{
    /// <summary>
    /// Support guns; Count guns share one reload, so the ship's reload is the gun's divided by it.
    /// </summary>
    public class SupportCannonsData
    {
        public CannonData Ft8 { get; set; }
        public CannonData Ft14 { get; set; }
        public int Count { get; set; }
    }
}
