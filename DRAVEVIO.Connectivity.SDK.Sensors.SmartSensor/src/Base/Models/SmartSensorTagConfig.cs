namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    /// <summary>
    /// The sensor's configuration: Bluetooth advertising and the measurement interval.
    /// </summary>
    public class SmartSensorTagConfig
    {
        /// <summary>
        /// 1 keeps Bluetooth on; 0 switches it on and off by BleOnTime and BleOffTime.
        /// </summary>
        public byte BleMode { get; set; }

        /// <summary>
        /// Advertising interval in milliseconds.
        /// </summary>
        public short BleAdvInterval { get; set; }

        /// <summary>
        /// Seconds on and off in the switching mode.
        /// </summary>
        public short BleOnTime { get; set; }

        public short BleOffTime { get; set; }

        /// <summary>
        /// Minutes between two trend records.
        /// </summary>
        public ushort MeasurementInterval { get; set; }
    }
}
