namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Models
{
    /// <summary>
    /// One trend record of a generic machine sensor.
    /// </summary>
    public class GenericMachineTrend
    {
        /// <summary>
        /// Unix time in seconds.
        /// </summary>
        public long TimestampSeconds { get; set; }

        public float AccelerationX { get; set; }

        public float AccelerationY { get; set; }

        public float AccelerationZ { get; set; }

        public float SkinTemperature { get; set; }

        public ushort BrownOutCounter { get; set; }

        public float FullStateVoltage { get; set; }

        public float ZeroStateVoltage { get; set; }
    }
}
