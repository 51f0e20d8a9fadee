/*
 * Holds a firmware image as a raw byte array.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models
{
	public class SALTFirmware
	{
		public byte[] FileContent { get; set; }
	}
}
