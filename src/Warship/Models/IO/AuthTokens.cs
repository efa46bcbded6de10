namespace Warship.Models.IO
{
    /// <summary>
    /// Access and refresh tokens with their lifetimes in seconds.
    /// </summary>
    public class AuthTokens
    {
        public string access_token { get; set; }
        public string refresh_token { get; set; }
        public long expires_in { get; set; }
        public long refresh_expires_in { get; set; }
    }
}
