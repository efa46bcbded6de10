namespace Warship.Models.State.ShipState
{
    /// <summary>
    /// Support cannons: "ft14" installs Ft14, anything else Ft8.
    /// </summary>
    public class SupportState
    {
        public string Installed { get; set; }
        public CannonState Ft8 { get; set; }
        public CannonState Ft14 { get; set; }
    }
}
