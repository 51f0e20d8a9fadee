/*
 * Token response holding an access token, token type, an integer expiresIn, a refresh token and a
 * scope.
 */
namespace DRAVEVIO.DataTransferObjects.User
{
    public class OAuth2LoginResponseDTO : BaseDTO
    {
        public string accessToken { get; set; }
        public string tokenType { get; set; }
        public int expiresIn { get; set; }
        public string refreshToken { get; set; }
        public string scope { get; set; }
    }
}
