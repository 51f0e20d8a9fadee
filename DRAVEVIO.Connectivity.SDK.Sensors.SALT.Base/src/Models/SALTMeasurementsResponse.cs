/*
 * Bundles a firmware version string with a list of trend and dispense measurement pairs.
 */
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models
{
    public class SALTMeasurementsResponse
    {
		public string FirmwareVersion { get; set; }

		public List<SALTMeasurementEntry> MeasurementEntries { get; set; }
    }
}
