/*
 * An organization with an optional ID, a private flag, a name and an optional joined-on time.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.User
{
    public class UserOrganizationResponseDTO : BaseDTO
    {
        public int? organizationID { get; set; }
        public bool isPrivateOrganization { get; set; }
        public string organizationName { get; set; }
        public DateTime? joinedOn { get; set; }
    }
}
