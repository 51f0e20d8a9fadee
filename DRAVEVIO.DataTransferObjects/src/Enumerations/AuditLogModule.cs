/*
 * Identifies the module behind an audit log entry, numbered from 0 and serialized by name, so
 * FirmwareManagement is the default value.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AuditLogModule
    {
        FirmwareManagement = 0,
        MarketplaceManagement = 1,
        WorkerService = 2,
        SubscriptionManagement = 3,
        ActivationCodeManagement = 4
    }
}
