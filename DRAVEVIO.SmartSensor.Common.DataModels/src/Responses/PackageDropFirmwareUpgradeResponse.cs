using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
	/// <summary>
	/// Represents the metadata for the available firmware upgrades, grouped by sensor type.
	/// </summary>
	public class PackageDropFirmwareUpgradeResponse : PackageDropFirmwareResponse
	{
		/// <summary>
		/// Gets or sets the compatible sensor firmware's metadata.
		/// </summary>
		/// <value>
		/// The list containing the migration options.
		/// </value>
		public IList<PackageDropFirmwareResponse> CompatibilityList { get; set; }
	}
}
