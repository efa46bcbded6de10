using Newtonsoft.Json.Linq;

namespace Warship.Models.IO
{
    /// <summary>
    /// Answer of every login-type request: the tokens and the raw player JSON.
    /// </summary>
    public class AuthResponse
    {
        public AuthTokens tokens { get; set; }
        public JObject player { get; set; }
    }
}
