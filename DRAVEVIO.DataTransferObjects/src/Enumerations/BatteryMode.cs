using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Sensor modes defined by battery level
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum BatteryMode
    {
        /// <summary>
        /// Level of the battery state is normal.
        /// </summary>
        Normal,

        /// <summary>
        /// Level of the battery state is low, first degraded mode.
        /// </summary>
        Degraded1,

        /// <summary>
        /// Level of the battery state is low, second degraded mode.
        /// </summary>
        Degraded2,

        /// <summary>
        /// Level of the battery state is empty - no energy available.
        /// </summary>
        BatteryDrained
    }
}
