namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.EventLogs
{
    /// <summary>
    /// Event log entry recording the battery voltage.
    /// </summary>
    public class SALTDeltaUEventLogEntry : SALTEventLogEntry
    {
		/// <summary>
		/// Gets or sets a value indicating the current battery voltage.
		/// </summary>
		/// <value>The battery voltage.</value>
		public float BatteryVoltage { get; set; }
	}
}
