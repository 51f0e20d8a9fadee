/*
 * Plain data holder for one decoded motor trend record. It holds a Unix timestamp,
 * single-precision readings, byte and ushort counters, optional extended harmonics and an on/off
 * array for each interval. It has no behaviour, so every rule about which values are valid lives
 * in the code that fills it.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models
{
    /// <summary>
    /// One trend record of a motor sensor. -1 in LineFrequency or RunningSpeed marks a failed
    /// measurement; the harmonics and AmplitudeFs are set only when HasExtendedKPI.
    /// </summary>
    public class SmartSensorTrend
    {
        /// <summary>
        /// Unix time in seconds.
        /// </summary>
        public long TimestampSeconds { get; set; }

        public float BrokenRotor { get; set; }

        public float Overload { get; set; }

        public float Health { get; set; }

        public float OperatingSlip { get; set; }

        public float AccelerationX { get; set; }

        public float AccelerationY { get; set; }

        public float AccelerationZ { get; set; }

        public float SkinTemperature { get; set; }

        public float InputPower { get; set; }

        public float Eccentricity { get; set; }

        public float CurrentX { get; set; }

        public float CurrentY { get; set; }

        public float CurrentZ { get; set; }

        /// <summary>
        /// Check for -1 before using this value or RunningSpeed in calculations. Otherwise a failed
        /// measurement is treated as a real reading.
        /// </summary>
        public float LineFrequency { get; set; }

        public float RunningSpeed { get; set; }

        public float Peak2PeakX { get; set; }

        public float Peak2PeakY { get; set; }

        public float Peak2PeakZ { get; set; }

        public float FullStateVoltage { get; set; }

        public float ZeroStateVoltage { get; set; }

        /// <summary>
        /// Stored as a ushort, so the count tops out at 65535.
        /// </summary>
        public ushort BrownOutCounter { get; set; }

        /// <summary>
        /// Direction, closeness and quality each arrive as one byte, from 0 to 255.
        /// </summary>
        public byte SpeedDirection { get; set; }

        public byte SpeedCloseness { get; set; }

        public byte SpeedQuality { get; set; }

        public bool HasExtendedKPI { get; set; }

        /// <summary>
        /// Fifteen harmonic values follow, in X, Y and Z groups of five. When HasExtendedKPI is
        /// false they keep the float default of 0, so read the flag before using them.
        /// </summary>
        public float KPIHarmonicsX1 { get; set; }

        public float KPIHarmonicsX2 { get; set; }

        public float KPIHarmonicsX3 { get; set; }

        public float KPIHarmonicsX4 { get; set; }

        public float KPIHarmonicsX5 { get; set; }

        public float KPIHarmonicsY1 { get; set; }

        public float KPIHarmonicsY2 { get; set; }

        public float KPIHarmonicsY3 { get; set; }

        public float KPIHarmonicsY4 { get; set; }

        public float KPIHarmonicsY5 { get; set; }

        public float KPIHarmonicsZ1 { get; set; }

        public float KPIHarmonicsZ2 { get; set; }

        public float KPIHarmonicsZ3 { get; set; }

        public float KPIHarmonicsZ4 { get; set; }

        public float KPIHarmonicsZ5 { get; set; }

        public float AmplitudeFs { get; set; }

        /// <summary>
        /// Motor on (1) or off (0) in each part of the record's interval.
        /// </summary>
        public int[] TimeIndexData { get; set; }

        /// <summary>
        /// Sixteen-bit checksum carried with the record. This class neither computes nor checks it.
        /// </summary>
        public ushort Crc { get; set; }
    }
}
