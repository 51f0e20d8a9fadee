/*
 * Carries only an organization name.
 */
namespace DRAVEVIO.DataTransferObjects.User
{
    public class UserOrganizationRequestDTO : BaseDTO
    {
        public string organizationName { get; set; }
    }
}
