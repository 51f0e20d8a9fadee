namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.EventLogs
{
	/// <summary>
	/// Encapsulates dispense log data.
	/// </summary>
	public class SALTDispenseLogEntry : SALTCurrentEventLogEntry
	{
	}
}
