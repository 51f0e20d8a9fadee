namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models
{
    /// <summary>
    /// One trend record of a pump sensor. -1 in a speed marks a failed measurement.
    /// </summary>
    public class PumpSensorTrend
    {
        /// <summary>
        /// Unix time in seconds.
        /// </summary>
        public long DateTime { get; set; }

        public float AccRmsVelX { get; set; }

        public float AccRmsVelY { get; set; }

        public float AccRmsVelZ { get; set; }

        public float Peak2PeakX { get; set; }

        public float Peak2PeakY { get; set; }

        public float Peak2PeakZ { get; set; }

        /// <summary>
        /// Kurtosis per axis.
        /// </summary>
        public float CurrentX { get; set; }

        public float CurrentY { get; set; }

        public float CurrentZ { get; set; }

        /// <summary>
        /// Bearing condition per axis, used below firmware 2.5.
        /// </summary>
        public byte BearingX { get; set; }

        public byte BearingY { get; set; }

        public byte BearingZ { get; set; }

        public byte BladeProb { get; set; }

        public byte Cavitation { get; set; }

        public byte Clogging { get; set; }

        public byte FlowTurbulence { get; set; }

        public byte Looseness { get; set; }

        public byte Misalignment { get; set; }

        public byte Unbalance { get; set; }

        public byte PumpStatus { get; set; }

        /// <summary>
        /// Minutes the pump ran in the record's interval.
        /// </summary>
        public ushort PumpOnTime { get; set; }

        public float SkinTemperature { get; set; }

        public float PumpRunningSpeed { get; set; }

        public float InternalSpeed { get; set; }

        public float ExternalSpeed { get; set; }

        public byte SyncEnableStatus { get; set; }

        public ushort KPIScanTime { get; set; }

        public byte T2TScanAttemps { get; set; }

        public ushort BrownOutCounter { get; set; }

        public float FullStateVoltage { get; set; }

        public float ZeroStateVoltage { get; set; }

        /// <summary>
        /// Pump on (1) or off (0) in each of the 24 parts of the record's interval.
        /// </summary>
        public int[] TimeIndexData { get; set; }
    }
}
