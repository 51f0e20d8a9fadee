/*
 * Maintenance kinds written to JSON by name, with Undefined as the default 0.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Organization
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum MaintenanceType
    {
        Undefined = 0,        
        FOTA = 1 //Firmware upgrade over the air
    }
}
