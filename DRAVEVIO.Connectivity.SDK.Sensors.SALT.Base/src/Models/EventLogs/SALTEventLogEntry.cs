using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.EventLogs
{
	/// <summary>
	/// Fields shared by every event log entry; Type tells which subclass applies.
	/// </summary>
	public class SALTEventLogEntry
    {
		/// <summary>
		/// Timestamp the entry.
		/// </summary>
		/// <value>The timestamp.</value>
		public uint Timestamp { get; set; }

		/// <summary>
		/// Gets or sets the type of logged event.
		/// </summary>
		/// <value>The type.</value>
		public SALTLoggedDataType Type { get; set; }

		/// <summary>
		/// Gets or sets the measured temperature.
		/// </summary>
		/// <value>The temperature.</value>
		public int Temperature { get; set; }
	}
}
