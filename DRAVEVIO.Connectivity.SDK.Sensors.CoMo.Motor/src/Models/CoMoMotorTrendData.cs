/*
 * One decoded motor trend record, filled by CoMoMotorDecoder.BuildTrend in a fixed byte order:
 * timestamp and on/off slots, three per-axis readings, scalar speed, line and KPI values with
 * their quality bytes, a nested block of intermediate vibration KPIs, and the trailing checksum.
 * Declaration order here has no effect on decoding; the decoder's assignment order alone fixes
 * which bytes land in which member.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models
{
    public class CoMoMotorTrendData
    {
        /// <summary>
        /// Raw 32-bit value read as the record's first field; no conversion to a date happens here.
        /// </summary>
        public uint DateTime { get; set; }

        /// <summary>
        /// Motor on (1) or off (0) per time slot of the trend interval.
        /// </summary>
        public int[] TimeIndexData { get; set; }

        public AxisData AccRmsVelocity { get; set; }

        public AxisData PeakToPeak { get; set; }

        public AxisData Current { get; set; }

        /// <summary>
        /// Read with ReadHalf and converted to float, as are the other float members of this
        /// record.
        /// </summary>
        public float Speed { get; set; }

        public byte SpeedQuality { get; set; }

        public float LineFrequency { get; set; }

        public byte LineQuality { get; set; }

        public float SkinTemperature { get; set; }

        public float MagneticFluxKpi { get; set; }

        public float BrokenRotorIndex { get; set; }

        public float EccentricityIndex { get; set; }

        public byte DataHealth { get; set; }

        public MotorIntermediateVibrationKpi VibrationKpi { get; set; }

        /// <summary>
        /// Holds the value returned by ReadAndVerifyCrc, which is the last read of the record.
        /// </summary>
        public ushort CrcField { get; set; }

        /// <summary>
        /// Decoded straight after DataHealth: eight per-axis values, then twenty-three scalar
        /// values, read in the same order as the properties below.
        /// </summary>
        public class MotorIntermediateVibrationKpi
        {
            public AxisData RmsAccelerationNB { get; set; }
            public AxisData RmsVelNB { get; set; }
            public AxisData RmsDisplacementNB { get; set; }
            public AxisData KurtosisAccelerationNB { get; set; }
            public AxisData P2PAccelerationNB { get; set; }
            public AxisData CrestFactorAccelerationNB { get; set; }
            public AxisData FormFactorAccelerationNB { get; set; }
            public AxisData SkewenessAccelerationNB { get; set; }
            public float RmsVelWB { get; set; }
            public float RmsAccelerationHF { get; set; }
            public float RmsAccelerationWB { get; set; }
            public float RmsDisplacementWB { get; set; }
            public float KurtosisAccelerationWB { get; set; }
            public float P2PAccelerationWB { get; set; }
            public float CrestFactorAccelerationWB { get; set; }
            public float FormFactorAccelerationWB { get; set; }
            public float SkewenessAccelerationWB { get; set; }
            public float EarlySpdKpi1 { get; set; }
            public float EarlySpdKpi2 { get; set; }
            public float EarlySpdKpi3 { get; set; }
            public float TimeDomainAnalysis1 { get; set; }
            public float TimeDomainAnalysis2 { get; set; }
            public float TimeDomainAnalysis3 { get; set; }
            public float VectorSumof3VibrationAplitudeNB { get; set; }
            public float VectorSumof3VibrationDirectionNB { get; set; }
            public float SpeedDomainKpi { get; set; }
            public float LineFrequencyKpi { get; set; }
            public float RotorBarPassKpi { get; set; }
            public float BrokenRotorBarKpi { get; set; }
            public float BearingKpi { get; set; }
            public float DynamicEccentricityKpi { get; set; }
        }
    }
}
