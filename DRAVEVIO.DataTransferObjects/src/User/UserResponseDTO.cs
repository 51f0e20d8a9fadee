/*
 * A user's ID and name, together with their organization.
 */
namespace DRAVEVIO.DataTransferObjects.User
{
    public class UserResponseDTO : BaseDTO
    {
        public int userID { get; set; }
        public string userName { get; set; }
        public UserOrganizationResponseDTO organization { get; set; }
    }
}
