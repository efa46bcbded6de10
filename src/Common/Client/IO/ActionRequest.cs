using System.Collections.Generic;

namespace Common.Client.IO
{
    /// <summary>
    /// Body of POST api/player/action: the named action with its parameters.
    /// </summary>
    public class ActionRequest
    {
        public string Action { get; set; }
        public Dictionary<string, object> Params { get; set; }
    }
}
