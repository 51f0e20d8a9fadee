/*
 * Keys for generic configuration entries, serialized by name, that run from 1 to 15 without gaps
 * after Undefined; a new key takes the next free number.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum GenericConfig
    {
        /// <summary>
        /// 0 is what an unset field of this type holds.
        /// </summary>
        Undefined = 0,
        ApplicationUpdateURL = 1,
        AssetHealthSupportEmail = 2,
        AutomaticEventDismissalConfiguration = 3,
        ConfigurationProfile = 4,
        GenericWorkerConfiguration = 5,
        LandingPageSmartSensor = 6,
        LandingPagePowerTrain = 7,
        LatestAppVersion = 8,
        MaintenanceModeConfiguration = 9,
        MarketplaceOriginator = 10,
        MarketplaceCredentials = 11,
        MarketplaceSandbox = 12,
        OrganizationSubscriptionNew = 13,
        ReportConfiguration = 14,
        WorkflowMethodConfiguration = 15
    }
}
