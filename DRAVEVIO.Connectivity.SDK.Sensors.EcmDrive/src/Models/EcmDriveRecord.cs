namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models
{
    /// <summary>
    /// One record of an ECM drive: temperatures, DC bus, digital inputs and motor output.
    /// </summary>
    public class EcmDriveRecord
    {
        /// <summary>
        /// Unix time in seconds.
        /// </summary>
        public long Timestamp { get; set; }

        public float DriveTemperature { get; set; }

        public float AmbTemperature { get; set; }

        public float DcBusRippleVoltage { get; set; }

        public float DcBusVoltage { get; set; }

        public ushort DigitalInputStatus { get; set; }

        public float MotorOutputSpeed { get; set; }

        public float MotorOutputVoltage { get; set; }

        public float MotorOutputFrequency { get; set; }

        public float MotorOutputTorque { get; set; }

        public float MotorOutputPower { get; set; }

        public EcmDriveStatus DriveStatus { get; set; }

        public ushort DriveStatusErrorCode { get; set; }
    }
}
