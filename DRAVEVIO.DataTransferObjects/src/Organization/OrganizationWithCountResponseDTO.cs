/*
 * Organization response plus its asset and user counts.
 */
namespace DRAVEVIO.DataTransferObjects.Organization
{
    public class OrganizationWithCountResponseDTO : OrganizationResponseDTO
    {
        public int assetCount { get; set; }
        public int userCount { get; set; }
    }
}
