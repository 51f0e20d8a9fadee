/*
 * Names a configuration and pairs it with a landing page ID.
 */
namespace DRAVEVIO.DataTransferObjects.User
{
    public class UserLandingPageRequestDTO : BaseDTO
    {
        public string configurationName { get; set; }
        public int landingPageID { get; set; }
    }
}
