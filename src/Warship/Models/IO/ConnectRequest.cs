namespace Warship.Models.IO
{
    /// <summary>
    /// Links the guest signed in with access_token to the external account of extern_token;
    /// replace makes the guest's progress replace the account's.
    /// </summary>
    public class ConnectRequest
    {
        public string access_token { get; set; }
        public string extern_token { get; set; }
        public bool replace { get; set; }
    }
}
