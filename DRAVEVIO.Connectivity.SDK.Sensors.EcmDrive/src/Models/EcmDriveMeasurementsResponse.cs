using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models
{
    /// <summary>
    /// The records read from an ECM drive.
    /// </summary>
    public class EcmDriveMeasurementsResponse
    {
        public List<EcmDriveRecord> Records { get; set; } = new List<EcmDriveRecord>();
    }
}
