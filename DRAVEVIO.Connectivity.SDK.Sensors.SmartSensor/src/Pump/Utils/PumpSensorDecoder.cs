using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models.Nameplate;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Utils
{
    /// <summary>
    /// The pump sensor's nameplate block and trend records (little-endian).
    /// </summary>
    internal static class PumpSensorDecoder
    {
        public const int TrendRecordSize = 86;
        private const int ModelLength = 20;
        private const int TimeIndexBytes = 3;

        /// <summary>
        /// Nameplate type (Pump), voltage, current, speed, power, frequency, pump type, model
        /// (20 characters), number of blades, rated flow, maximum pressure, maximum fluid
        /// temperature, head pressure, speed control, CRC-16 of the rest.
        /// </summary>
        public static PumpSensorNameplate BuildNameplate(byte[] payload)
        {
            var reader = new BinaryReaderExt(payload);
            if (reader.ReadByte() != (byte)NameplateType.Pump)
                throw new SensorErrorException(new SmartSensorError(SmartSensorErrorType.InvalidResponse));
            var nameplate = new PumpSensorNameplate
            {
                Voltage = reader.ReadSingle(),
                Current = reader.ReadSingle(),
                Speed = reader.ReadSingle(),
                Power = reader.ReadSingle(),
                Frequency = reader.ReadSingle(),
                Type = (PumpType)reader.ReadByte(),
                Model = reader.ReadString(ModelLength),
                NumberOfBlades = reader.ReadByte(),
                RatedFlow = reader.ReadSingle(),
                MaximumPressure = reader.ReadSingle(),
                MaximumFluidTempreture = reader.ReadSingle(),
                HeadPressure = reader.ReadSingle(),
                MotorType = (SpeedControlType)reader.ReadByte()
            };
            SmartSensorDecoder.VerifyCrc(reader);
            return nameplate;
        }

        public static byte[] EncodeNameplate(PumpSensorNameplate nameplate)
        {
            var writer = new BinaryWriterExt();
            writer.Write((byte)NameplateType.Pump);
            writer.Write(nameplate.Voltage);
            writer.Write(nameplate.Current);
            writer.Write(nameplate.Speed);
            writer.Write(nameplate.Power);
            writer.Write(nameplate.Frequency);
            writer.Write((byte)nameplate.Type);
            writer.Write(nameplate.Model, ModelLength);
            writer.Write(nameplate.NumberOfBlades);
            writer.Write(nameplate.RatedFlow);
            writer.Write(nameplate.MaximumPressure);
            writer.Write(nameplate.MaximumFluidTempreture);
            writer.Write(nameplate.HeadPressure);
            writer.Write((byte)nameplate.MotorType);
            return SmartSensorEncoder.WithCrc(writer.ToArray());
        }

        /// <summary>
        /// Records of TrendRecordSize bytes: time (uint32); RMS velocity, peak-to-peak and
        /// kurtosis X, Y, Z (floats); bearing X, Y, Z, blade problem, cavitation, clogging, flow
        /// turbulence, looseness, misalignment, unbalance, pump status (bytes); on time (uint16);
        /// skin temperature, pump running, internal and external speed (floats); sync enable
        /// status (byte), KPI scan time (uint16), T2T scan attempts (byte), brown-out counter
        /// (uint16); full and zero state voltage (floats); the on/off bits (3 bytes, from bit 0).
        /// </summary>
        public static List<PumpSensorTrend> BuildTrends(byte[] data)
        {
            return Enumerable.Range(0, data.Length / TrendRecordSize)
                .Select(i => BuildTrend(new BinaryReaderExt(data.Skip(i * TrendRecordSize).Take(TrendRecordSize).ToArray())))
                .ToList();
        }

        private static PumpSensorTrend BuildTrend(BinaryReaderExt r)
        {
            return new PumpSensorTrend
            {
                DateTime = r.ReadUInt32(),
                AccRmsVelX = r.ReadSingle(), AccRmsVelY = r.ReadSingle(), AccRmsVelZ = r.ReadSingle(),
                Peak2PeakX = r.ReadSingle(), Peak2PeakY = r.ReadSingle(), Peak2PeakZ = r.ReadSingle(),
                CurrentX = r.ReadSingle(), CurrentY = r.ReadSingle(), CurrentZ = r.ReadSingle(),
                BearingX = r.ReadByte(), BearingY = r.ReadByte(), BearingZ = r.ReadByte(),
                BladeProb = r.ReadByte(), Cavitation = r.ReadByte(), Clogging = r.ReadByte(), FlowTurbulence = r.ReadByte(),
                Looseness = r.ReadByte(), Misalignment = r.ReadByte(), Unbalance = r.ReadByte(), PumpStatus = r.ReadByte(),
                PumpOnTime = r.ReadUInt16(),
                SkinTemperature = r.ReadSingle(),
                PumpRunningSpeed = r.ReadSingle(), InternalSpeed = r.ReadSingle(), ExternalSpeed = r.ReadSingle(),
                SyncEnableStatus = r.ReadByte(), KPIScanTime = r.ReadUInt16(), T2TScanAttemps = r.ReadByte(), BrownOutCounter = r.ReadUInt16(),
                FullStateVoltage = r.ReadSingle(), ZeroStateVoltage = r.ReadSingle(),
                TimeIndexData = ToBits(r.ReadBytes(TimeIndexBytes))
            };
        }

        private static int[] ToBits(byte[] bits) => Enumerable.Range(0, bits.Length * 8).Select(i => ByteUtils.GetBit(bits[i / 8], i % 8) ? 1 : 0).ToArray();
    }
}
