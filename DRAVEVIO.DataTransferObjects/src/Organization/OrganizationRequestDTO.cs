/*
 * Organization request adding the ID of the trusted group's responsible user.
 */
namespace DRAVEVIO.DataTransferObjects.Organization
{
    public class OrganizationRequestDTO : OrganizationBaseDTO
    {
        public int trustedGroupResponsibleUserID { get; set; }
    }
}
