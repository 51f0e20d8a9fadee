/*
 * Turns raw pump byte records into the nameplate and trend models. Each builder wraps the buffer
 * in one reader and assigns every property inside an object initializer. C# evaluates initializer
 * assignments in written order, so moving an assignment shifts where that field is taken from the
 * buffer. Both records end with a checksum that is read after all fields. The nameplate builder
 * mirrors CoMoPumpEncoder.EncodeNameplate field for field.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Utils
{
    /// <summary>
    /// Decodes the pump records laid out at PumpSensorParameters; the read order is the layout.
    /// </summary>
    internal static class CoMoPumpDecoder
    {
        /// <summary>
        /// Reads eight singles in order (Voltage through MaximumPressure), then one blade-count
        /// byte, then the model of PumpSensorParameters.ModelSize, then the checksum.
        /// </summary>
        internal static CoMoPumpNameplate BuildNameplate(byte[] data)
        {
            // The using block disposes the reader on exit, including when a read throws.
            using (var reader = new BinaryReaderExt(data))
            {
                var nameplate = new CoMoPumpNameplate
                {
                    Voltage = reader.ReadSingle(),
                    Current = reader.ReadSingle(),
                    Speed = reader.ReadSingle(),
                    Power = reader.ReadSingle(),
                    Frequency = reader.ReadSingle(),
                    RatedFlow = reader.ReadSingle(),
                    HeadPressure = reader.ReadSingle(),
                    MaximumPressure = reader.ReadSingle(),
                    NumberOfBlades = reader.ReadByte(),
                    Model = reader.ReadString(PumpSensorParameters.ModelSize)
                };
                // Runs only after every field has been read. The return below is reached only when
                // this call completes.
                reader.ReadAndVerifyCrc();
                return nameplate;
            }
        }

        /// <summary>
        /// Read order: DateTime as a uint, the time-index block, three per-axis blocks
        /// (AccRmsVelocity, PeakToPeak, Current), and three bearing bytes. Then come seven
        /// single-byte values (BladeProb through Unbalance), two half values, the DataHealth byte,
        /// per-axis VelocityRmsNB, one half value, the KPI block and the checksum.
        /// </summary>
        internal static CoMoPumpTrendData BuildTrend(byte[] data)
        {
            using (var reader = new BinaryReaderExt(data))
            {
                // The length consumed by ReadTimeIndexData_5_4_1 sets where the axis blocks begin.
                // The half-to-float casts are exact widenings. The checksum is read inside the
                // initializer, after the last KPI value, and its result is kept in CrcField.
                return new CoMoPumpTrendData
                {
                    DateTime = reader.ReadUInt32(),
                    TimeIndexData = reader.ReadTimeIndexData_5_4_1(),
                    AccRmsVelocity = reader.ReadAxisData(),
                    PeakToPeak = reader.ReadAxisData(),
                    Current = reader.ReadAxisData(),
                    Bearing = new AxisData<byte> { Y = reader.ReadByte(), X = reader.ReadByte(), Z = reader.ReadByte() },
                    BladeProb = reader.ReadByte(),
                    Cavitation = reader.ReadByte(),
                    Clogging = reader.ReadByte(),
                    FlowTurbulence = reader.ReadByte(),
                    Looseness = reader.ReadByte(),
                    Misalignment = reader.ReadByte(),
                    Unbalance = reader.ReadByte(),
                    RunningSpeed = (float)reader.ReadHalf(),
                    SkinTemperature = (float)reader.ReadHalf(),
                    DataHealth = reader.ReadByte(),
                    VelocityRmsNB = reader.ReadAxisData(),
                    VelocityRmsWB = (float)reader.ReadHalf(),
                    VibrationKpi = new CoMoPumpTrendData.PumpIntermediateVibrationKpi
                    {
                        RmsAccelerationNB = reader.ReadAxisData(),
                        RmsDisplacementNB = reader.ReadAxisData(),
                        CrestFactorAccelerationNB = reader.ReadAxisData(),
                        KurtosisAccelerationNB = reader.ReadAxisData(),
                        P2PAccelerationNB = reader.ReadAxisData(),
                        FormFactorAccelerationNB = reader.ReadAxisData(),
                        SkewenessAccelerationNB = reader.ReadAxisData(),
                        RmsAccelerationHF = (float)reader.ReadHalf(),
                        RmsAccelerationWB = (float)reader.ReadHalf(),
                        RmsDisplacementWB = (float)reader.ReadHalf(),
                        CrestFactorAccelerationWB = (float)reader.ReadHalf(),
                        KurtosisAccelerationWB = (float)reader.ReadHalf(),
                        P2PAccelerationWB = (float)reader.ReadHalf(),
                        FormFactorAccelerationWB = (float)reader.ReadHalf(),
                        SkewenessAccelerationWB = (float)reader.ReadHalf(),
                        EarlySpdKpi1 = (float)reader.ReadHalf(),
                        EarlySpdKpi2 = (float)reader.ReadHalf(),
                        EarlySpdKpi3 = (float)reader.ReadHalf(),
                        TimeDomainAnalysis1 = (float)reader.ReadHalf(),
                        TimeDomainAnalysis2 = (float)reader.ReadHalf(),
                        TimeDomainAnalysis3 = (float)reader.ReadHalf(),
                        VectorSumof3VibrationAplitudeNB = (float)reader.ReadHalf(),
                        VectorSumof3VibrationDirectionNB = (float)reader.ReadHalf(),
                        SpeedHarmonicsVelocityKpi = (float)reader.ReadHalf(),
                        SpeedHarmonicsAccelerationKpi = (float)reader.ReadHalf(),
                        BearingKpi = (float)reader.ReadHalf()
                    },
                    CrcField = reader.ReadAndVerifyCrc()
                };
            }
        }
    }
}
