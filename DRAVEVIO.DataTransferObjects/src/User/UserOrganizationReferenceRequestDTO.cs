/*
 * Carries only an email address.
 */
namespace DRAVEVIO.DataTransferObjects.User
{
    public class UserOrganizationReferenceRequestDTO : BaseDTO
    {
        public string emailAddress { get; set; }
    }
}
