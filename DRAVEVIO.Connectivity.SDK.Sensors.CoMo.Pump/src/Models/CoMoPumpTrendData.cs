/*
 * Holds one decoded pump trend record. CoMoPumpDecoder.BuildTrend fills every property by reading
 * the record front to back, and the nested KPI block is read after VelocityRmsWB. Values are kept
 * as decoded: raw integers, single bytes, and half-precision values widened to float.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models
{
    public class CoMoPumpTrendData
    {
        /// <summary>
        /// Raw 32-bit value, read first in the record; no time conversion is applied to it.
        /// </summary>
        public uint DateTime { get; set; }

        /// <summary>
        /// Pump on (1) or off (0) per time slot of the trend interval.
        /// </summary>
        public int[] TimeIndexData { get; set; }

        public AxisData AccRmsVelocity { get; set; }

        public AxisData PeakToPeak { get; set; }

        public AxisData Current { get; set; }

        /// <summary>
        /// One byte per axis; the decoder reads Y, then X, then Z, which is not the X-first order.
        /// </summary>
        public AxisData<byte> Bearing { get; set; }

        public byte BladeProb { get; set; }

        public byte Cavitation { get; set; }

        public byte Clogging { get; set; }

        public byte FlowTurbulence { get; set; }

        public byte Looseness { get; set; }

        public byte Misalignment { get; set; }

        public byte Unbalance { get; set; }

        /// <summary>
        /// Comes from a half-precision value, so float precision here exceeds what the record
        /// carries.
        /// </summary>
        public float RunningSpeed { get; set; }

        public float SkinTemperature { get; set; }

        public byte DataHealth { get; set; }

        public AxisData VelocityRmsNB { get; set; }

        public float VelocityRmsWB { get; set; }

        public PumpIntermediateVibrationKpi VibrationKpi { get; set; }

        /// <summary>
        /// Checksum read last; it keeps the value returned by the reader's verifying call.
        /// </summary>
        public ushort CrcField { get; set; }

        /// <summary>
        /// Second-level vibration figures. The seven per-axis values come first, then nineteen
        /// single half-precision values in property order, ending with BearingKpi.
        /// </summary>
        public class PumpIntermediateVibrationKpi
        {
            public AxisData RmsAccelerationNB { get; set; }
            public AxisData RmsDisplacementNB { get; set; }
            public AxisData CrestFactorAccelerationNB { get; set; }
            public AxisData KurtosisAccelerationNB { get; set; }
            public AxisData P2PAccelerationNB { get; set; }
            public AxisData FormFactorAccelerationNB { get; set; }
            public AxisData SkewenessAccelerationNB { get; set; }
            public float RmsAccelerationHF { get; set; }
            public float RmsAccelerationWB { get; set; }
            public float RmsDisplacementWB { get; set; }
            public float CrestFactorAccelerationWB { get; set; }
            public float KurtosisAccelerationWB { get; set; }
            public float P2PAccelerationWB { get; set; }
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
            public float SpeedHarmonicsVelocityKpi { get; set; }
            public float SpeedHarmonicsAccelerationKpi { get; set; }
            public float BearingKpi { get; set; }
        }
    }
}
