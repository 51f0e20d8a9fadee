using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
	/// <summary>
	/// Represents the metadata for the latest firmware version, grouped by sensor type.
	/// </summary>
	public class PackageDropFirmwareResponse
	{
		/// <summary>
		/// Gets or sets the sensor type id.
		/// </summary>
		/// <value>
		/// The sensor type id.
		/// </value>
		public SensorType SensorTypeID { get; set; }

		/// <summary>
		/// Gets or sets the firmware version.
		/// </summary>
		/// <value>
		/// The firmware version.
		/// </value>
		public string FirmwareVersion { get; set; }
	}
}
