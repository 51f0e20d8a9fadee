using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// class represent the firmware
    /// </summary>
    public class FirmwareResponse
    {
        /// <summary>
        /// Firmware id 
        /// </summary>
        public int FirmwareID { get; set; }

        /// <summary>
        /// Sensor type of the firmware
        /// </summary>
        public SensorType SensorType { get; set; }

        /// <summary>
        /// Sensor firmware 
        /// </summary>
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// Number of sensors associated to the firmware
        /// </summary>
        public int NrOfSensors { get; set; }

        /// <summary>
        /// Firmware state
        /// </summary>
        public FirmwareState FirmwareState { get; set; }
    }
}
