namespace Common.Client.IO
{
    /// <summary>
    /// One game server of GET api/servers, with the number of players on it.
    /// </summary>
    public class ServerData
    {
        public string Name { get; set; }
        public string Region { get; set; }
        public int Online { get; set; }
    }
}
