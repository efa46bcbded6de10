/*
 * Request body for renewing tokens: the refresh token and the aId.
 */
namespace Warship.Models.IO
{
    public class RefreshTokenRequest
    {
        public string refresh_token { get; set; }
        public string aId { get; set; }
    }
}
