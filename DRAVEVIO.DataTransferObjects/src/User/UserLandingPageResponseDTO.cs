/*
 * Adds the landing page's string value to the request fields.
 */
namespace DRAVEVIO.DataTransferObjects.User
{
    public class UserLandingPageResponseDTO : UserLandingPageRequestDTO
    {
        public string landingPageValue { get; set; }
    }
}
