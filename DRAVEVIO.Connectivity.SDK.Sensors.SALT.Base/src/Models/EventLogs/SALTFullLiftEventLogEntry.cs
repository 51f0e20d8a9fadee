namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.EventLogs
{
    /// <summary>
    /// Event log entry that records the motor step counter.
    /// </summary>
    public class SALTFullLiftEventLogEntry : SALTEventLogEntry
    {
		/// <summary>
		/// Gets or sets the motor step counter.
		/// </summary>
		/// <value>The motor counter.</value>
		public uint MotorCounter { get; set; }
	}
}
