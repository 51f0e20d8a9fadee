/*
 * Request form of an organization subscription, adding no fields.
 */
namespace DRAVEVIO.DataTransferObjects.Organization
{
    public class OrganizationSubscriptionRequestDTO : OrganizationSubscriptionBaseDTO
    {
    }
}
