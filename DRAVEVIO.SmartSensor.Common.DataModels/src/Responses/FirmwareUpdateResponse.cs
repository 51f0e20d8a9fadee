using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Class representing the firmware update information
    /// </summary>
    public class FirmwareUpdateResponse
    {
        /// <summary>
        /// Flag indicating if there is a firmware update
        /// </summary>
        public bool UpdateAvailable { get; set; }

        /// <summary>
        /// Firmware unique identifier if update is available
        /// </summary>
        public int UpdateFirmwareID { get; set; }

        /// <summary>
        /// New firmware version
        /// </summary>
        public string UpdateFirmwareVersion { get; set; }

        /// <summary>
        /// Flag representing if the update is forced
        /// </summary>
        public bool UpdateEnforced { get; set; }

        /// <summary>
        /// New firmware properties that need to be updated if any
        /// </summary>
        public IList<FirmwarePropertyResponse> UpdateFirmwareProperties { get; set; }
    }
}
