using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.EventLogs;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models
{
    /// <summary>
    /// Pairs one trend record with its dispense log entry.
    /// </summary>
    public class SALTMeasurementEntry
    {
		/// <summary>
		/// Current trend entry.
		/// </summary>
		/// <value>The trend entry.</value>
		public SALTTrend TrendCurrent { get; set; }

		/// <summary>
		/// Current dispense entry.
		/// </summary>
		/// <value>The dispense log entry.</value>
		public SALTDispenseLogEntry DispenseLogEntry { get; set; }
	}
}
