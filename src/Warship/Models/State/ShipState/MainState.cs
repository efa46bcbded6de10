namespace Warship.Models.State.ShipState
{
    /// <summary>
    /// Main cannons: "ft42" installs Ft42, anything else Ft36.
    /// </summary>
    public class MainState
    {
        public string Installed { get; set; }
        public CannonState Ft36 { get; set; }
        public CannonState Ft42 { get; set; }
    }
}
