/*
 * Turns raw motor records into models. BuildNameplate and BuildTrend each wrap the byte array in a
 * BinaryReaderExt and pull fields strictly in sequence, so the record layout is exactly the order
 * of the reads. BuildNameplate hands its three configuration blocks to ReadConfiguration; that
 * method shares the same reader, so each call advances the position for the next. Both methods end
 * by reading and verifying the trailing checksum, mirroring CoMoMotorEncoder, which appends it
 * after the fields.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Utils
{
    /// <summary>
    /// Decodes the motor records laid out at MotorSensorParameters; the read order is the layout.
    /// </summary>
    internal static class CoMoMotorDecoder
    {
        /// <summary>
        /// Layout: motor type byte, selected configuration byte, two bearing strings of BearingSize
        /// each, three configuration blocks, then the checksum.
        /// </summary>
        internal static CoMoMotorNameplate BuildNameplate(byte[] data)
        {
            using (var reader = new BinaryReaderExt(data))
            {
                // C# object initializers run their assignments in written order, so reordering
                // these lines changes which bytes land in which field. Any byte value is cast to
                // MotorType as it stands.
                var nameplate = new CoMoMotorNameplate
                {
                    MotorType = (MotorType)reader.ReadByte(),
                    SelectedMotorConfig = reader.ReadByte(),
                    DsBearing = reader.ReadString(MotorSensorParameters.BearingSize),
                    NdsBearing = reader.ReadString(MotorSensorParameters.BearingSize),
                    MotorConfig1 = ReadConfiguration(reader),
                    MotorConfig2 = ReadConfiguration(reader),
                    MotorConfig3 = ReadConfiguration(reader)
                };
                // Called after all fields so that the checksum is the last thing read; its return
                // value is not kept here, unlike in BuildTrend.
                reader.ReadAndVerifyCrc();
                return nameplate;
            }
        }

        /// <summary>
        /// Layout in read order: 32-bit timestamp, time index slots, three axis readings, speed and
        /// line values each followed by a quality byte, four more scalars, a data health byte, the
        /// vibration KPI block of eight axis readings and twenty-three scalars, then the checksum.
        /// </summary>
        internal static CoMoMotorTrendData BuildTrend(byte[] data)
        {
            using (var reader = new BinaryReaderExt(data))
            {
                // The nested VibrationKpi initializer is evaluated in place, so its fields are
                // read between DataHealth and the checksum. CrcField is assigned last, so
                // verification happens only after every other field has been consumed.
                return new CoMoMotorTrendData
                {
                    DateTime = reader.ReadUInt32(),
                    TimeIndexData = reader.ReadTimeIndexData_5_4_1(),
                    AccRmsVelocity = reader.ReadAxisData(),
                    PeakToPeak = reader.ReadAxisData(),
                    Current = reader.ReadAxisData(),
                    Speed = (float)reader.ReadHalf(),
                    SpeedQuality = reader.ReadByte(),
                    LineFrequency = (float)reader.ReadHalf(),
                    LineQuality = reader.ReadByte(),
                    SkinTemperature = (float)reader.ReadHalf(),
                    MagneticFluxKpi = (float)reader.ReadHalf(),
                    BrokenRotorIndex = (float)reader.ReadHalf(),
                    EccentricityIndex = (float)reader.ReadHalf(),
                    DataHealth = reader.ReadByte(),
                    VibrationKpi = new CoMoMotorTrendData.MotorIntermediateVibrationKpi
                    {
                        RmsAccelerationNB = reader.ReadAxisData(),
                        RmsVelNB = reader.ReadAxisData(),
                        RmsDisplacementNB = reader.ReadAxisData(),
                        KurtosisAccelerationNB = reader.ReadAxisData(),
                        P2PAccelerationNB = reader.ReadAxisData(),
                        CrestFactorAccelerationNB = reader.ReadAxisData(),
                        FormFactorAccelerationNB = reader.ReadAxisData(),
                        SkewenessAccelerationNB = reader.ReadAxisData(),
                        RmsVelWB = (float)reader.ReadHalf(),
                        RmsAccelerationHF = (float)reader.ReadHalf(),
                        RmsAccelerationWB = (float)reader.ReadHalf(),
                        RmsDisplacementWB = (float)reader.ReadHalf(),
                        KurtosisAccelerationWB = (float)reader.ReadHalf(),
                        P2PAccelerationWB = (float)reader.ReadHalf(),
                        CrestFactorAccelerationWB = (float)reader.ReadHalf(),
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
                        SpeedDomainKpi = (float)reader.ReadHalf(),
                        LineFrequencyKpi = (float)reader.ReadHalf(),
                        RotorBarPassKpi = (float)reader.ReadHalf(),
                        BrokenRotorBarKpi = (float)reader.ReadHalf(),
                        BearingKpi = (float)reader.ReadHalf(),
                        DynamicEccentricityKpi = (float)reader.ReadHalf()
                    },
                    CrcField = reader.ReadAndVerifyCrc()
                };
            }
        }

        /// <summary>
        /// Reads one configuration block as six consecutive singles: voltage, current, speed, power
        /// factor, power, line frequency, the same order CoMoMotorEncoder writes. With 4-byte
        /// singles one block is 24 bytes, so the three nameplate blocks take 72.
        /// </summary>
        private static CoMoMotorConfiguration ReadConfiguration(BinaryReaderExt reader)
        {
            return new CoMoMotorConfiguration
            {
                Voltage = reader.ReadSingle(),
                Current = reader.ReadSingle(),
                Speed = reader.ReadSingle(),
                PowerFactor = reader.ReadSingle(),
                Power = reader.ReadSingle(),
                LineFrequency = reader.ReadSingle()
            };
        }
    }
}
