/*
 * New organization request that also requires a user email, checked by EmailAddress validation.
 */
using DRAVEVIO.DataTransferObjects.User;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Organization
{
    public class OrganizationAddRequestDTO : UserOrganizationRequestDTO
    {
        [Required]
        [EmailAddress(ErrorMessage = "Not a valid email")]
        public string userEmail { get; set; }
    }
}
