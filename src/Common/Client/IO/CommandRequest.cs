using System.Collections.Generic;

namespace Common.Client.IO
{
    /// <summary>
    /// Body of POST api/player/command: a command the server runs on the player, such as
    /// "free_gold".
    /// </summary>
    public class CommandRequest
    {
        public string Command { get; set; }
        public Dictionary<string, object> Params { get; set; }
    }
}
