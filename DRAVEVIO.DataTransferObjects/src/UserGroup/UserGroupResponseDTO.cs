/*
 * A user group's ID and name.
 */
namespace DRAVEVIO.DataTransferObjects.UserGroup
{
    public class UserGroupResponseDTO : BaseDTO
    {
        public int userGroupID { get; set; }
        public string userGroupName { get; set; }
    }
}
