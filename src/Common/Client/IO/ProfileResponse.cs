namespace Common.Client.IO
{
    /// <summary>
    /// Another player's profile from GET api/profile: name, server and current ship.
    /// </summary>
    public class ProfileResponse
    {
        public string Name { get; set; }
        public string Server { get; set; }
        public int Ship { get; set; }
    }
}
