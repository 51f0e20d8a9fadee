/*
 * Reasons for deleting, each with a Description text. Three of these texts hold a {0} placeholder
 * that must be filled by string formatting before display.
 */
using System.ComponentModel;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum DeletetionReason
    {
        [Description("Defect of the {0}")]
        BrokenAsset = 1,
        [Description("{0} maintenance replacement")]
        Maintenance = 2,
        /// <summary>
        /// This member and Other carry fixed text with no placeholder.
        /// </summary>
        [Description("Defect of the sensor")]
        SensorChange = 3,
        [Description("Other reason")]
        Other = 4,
        [Description("{0} upgrade")]
        AssetUpgrade = 5,
    }
}
