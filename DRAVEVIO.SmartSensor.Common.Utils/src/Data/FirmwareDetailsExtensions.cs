/*
 * Reads a firmware property as an on/off flag.
 */
using System.Linq;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Common.Utils.Data
{
    public static class FirmwareDetailsExtensions
    {
        /// <summary>
        /// Whether the firmware details carry the property set to true (or 1).
        /// </summary>
        public static bool HasFirmwareUpdateClearFlag(this FirmwareDetailsResponse firmwareDetails, FirmwarePropertyType propertyType)
        {
            // A null anywhere in the chain, or no matching property, leaves value null, which
            // gives false; only the first property of that type counts.
            var value = firmwareDetails?.FirmwareProperties?.FirstOrDefault(p => p.PropertyType == propertyType)?.PropertyValue?.ToString();
            return bool.TryParse(value, out var isSet) ? isSet : value == "1";
        }
    }
}
