/*
 * Holds the current PIN and its replacement for an authentication reset.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models
{
	public class SALTAuthResetRequest
	{
		public string OldPin { get; set; }

		public string NewPin { get; set; }
	}
}
