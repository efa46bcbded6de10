/*
 * Request body holding a username and password for signing in.
 */
namespace Warship.Models.IO
{
    public class LoginRequest
    {
        public string username { get; set; }
        public string password { get; set; }
    }
}
