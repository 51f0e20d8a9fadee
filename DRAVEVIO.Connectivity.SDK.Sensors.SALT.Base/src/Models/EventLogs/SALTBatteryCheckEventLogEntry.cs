using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.EventLogs
{
    /// <summary>
    /// Event log entry carrying a battery level.
    /// </summary>
    public class SALTBatteryCheckEventLogEntry : SALTEventLogEntry
    {
        /// <summary>
        /// Gets or sets a value indicating the battery level when the battery check was performed.
        /// </summary>
        /// <value>The battery level.</value>
        public float BatteryLevel { get; set; }
    }
}
