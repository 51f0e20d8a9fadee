using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models
{
    /// <summary>
    /// Describes the cartridge that is installed, its dispense schedule and when it was last
    /// exchanged.
    /// </summary>
    public class SALTCartridgeInfo
    {
		/// <summary>
		/// Gets or sets current cartridge size.
		/// </summary>
		/// <value>The size of the installed cartridge.</value>
		public SALTCartridgeSize CartridgeSize { get; set; }

		/// <summary>
		/// Gets or sets lubrication schedule.
		/// </summary>
		/// <value>The dispense schedule.</value>
		public SALTLubricationSchedule LubricationSchedule { get; set; }

		/// <summary>
		/// Gets or sets last exchange date.
		/// </summary>
		/// <value>The last exchange date.</value>
		public DateTime LastExchange { get; set; }
	}
}
