namespace Common.Client.IO
{
    /// <summary>
    /// Answer of GET api/auth/battle: the token that admits the player to the battle server and
    /// its lifetime in seconds.
    /// </summary>
    public class ServiceTokenResponse
    {
        public string Token { get; set; }
        public long ExpiresIn { get; set; }
    }
}
