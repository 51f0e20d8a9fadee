/*
 * Links an organization to a subscription and its sensor type. It adds the duration, automatic
 * renewal flag, product key, external order ID and marketplace originator URL.
 */
using DRAVEVIO.DataTransferObjects.Subscription;

namespace DRAVEVIO.DataTransferObjects.Organization
{
    public class OrganizationSubscriptionBaseDTO : BaseDTO
    {
        public int organizationID { get; set; }
        public SubscriptionWithSensorTypeDTO subscription { get; set; }
        public int subscriptionDuration { get; set; }
        public bool isAutomaticRenewal { get; set; }
        public string productKey { get; set; }
        public string externalOrderID { get; set; }
        public string marketplaceOriginatorUrl { get; set; }
    }
}
