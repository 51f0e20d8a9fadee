/*
 * Subscription response adding a configuration item string.
 */
namespace DRAVEVIO.DataTransferObjects.Organization
{
    public class OrganizationSubscriptionResponseDTO : OrganizationSubscriptionBaseDTO
    {
        public string configurationItem { get; set; }
    }
}
