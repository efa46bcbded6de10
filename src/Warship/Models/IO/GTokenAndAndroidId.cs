namespace Warship.Models.IO
{
    /// <summary>
    /// External sign-in token together with the device id.
    /// </summary>
    public class GTokenAndAndroidId
    {
        public string token { get; set; }
        public string aId { get; set; }
    }
}
