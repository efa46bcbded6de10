/*
 * Request body that carries a single external sign-in token string.
 */
namespace Warship.Models.IO
{
    public class GoogleTokenLoginRequest
    {
        public string token { get; set; }
    }
}
