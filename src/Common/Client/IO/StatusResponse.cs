namespace Common.Client.IO
{
    /// <summary>
    /// Answer of GET status: the server state, its time (Unix seconds) and its player count.
    /// </summary>
    public class StatusResponse
    {
        public string Status { get; set; }
        public long Time { get; set; }
        public int Players { get; set; }
    }
}
