/*
 * A trusted organization's ID and name, paired with an asset group's ID and name.
 */
namespace DRAVEVIO.DataTransferObjects.Organization
{
    public class TrustedOrganizationResponseDTO : BaseDTO
    {
        public int trustedOrganizationID { get; set; }
        public string trustedOrganizationName { get; set; }
        public int assetGroupID { get; set; }
        public string assetGroupName { get; set; }
    }
}
