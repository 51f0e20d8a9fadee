/*
 * Carries one flag saying whether a self test is required.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models
{
	public class SALTMeasurementsRequest
	{
		public bool IsSelfTestRequired { get; set; }
	}
}
