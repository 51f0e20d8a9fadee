namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.EventLogs
{
    /// <summary>
    /// Event log entry that records the battery level at the time.
    /// </summary>
    public class SALTLowBatteryEventLogEntry : SALTEventLogEntry
    {
		/// <summary>
		/// Gets or sets a value indicating the battery level when the low battery happend.
		/// </summary>
		/// <value>The battery level.</value>
		public float BatteryLevel { get; set; }
	}
}
