/*
 * Returns one user group of an organization together with the users in it.
 */
using System.Collections.Generic;
using DRAVEVIO.DataTransferObjects.User;
using DRAVEVIO.DataTransferObjects.UserGroup;

namespace DRAVEVIO.DataTransferObjects.Organization
{
    public class OrganizationUserGroupWithUsersResponseDTO : BaseDTO
    {
        public int organizationID { get; set; }
        public UserGroupResponseDTO userGroup { get; set; }
        public IList<UserResponseDTO> users { get; set; }
    }
}
