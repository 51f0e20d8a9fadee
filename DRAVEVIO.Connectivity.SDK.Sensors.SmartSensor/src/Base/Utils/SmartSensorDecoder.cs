using System;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils
{
    /// <summary>
    /// Decodes the payloads of the sensor's answers (little-endian).
    /// </summary>
    internal static class SmartSensorDecoder
    {
        public static string BuildFirmwareVersion(byte[] payload) => StringUtils.ToString(payload).TrimEnd('\0');

        /// <summary>
        /// The battery voltage comes in millivolts.
        /// </summary>
        public static float BuildBatteryVoltage(byte[] payload) => new BinaryReaderExt(payload).ReadUInt16() / 1000f;

        /// <summary>
        /// BleMode, BleAdvInterval, BleOnTime, BleOffTime, MeasurementInterval, CRC-16 of the rest.
        /// </summary>
        public static SmartSensorTagConfig BuildTagConfig(byte[] payload)
        {
            var reader = new BinaryReaderExt(payload);
            var config = new SmartSensorTagConfig
            {
                BleMode = reader.ReadByte(),
                BleAdvInterval = reader.ReadInt16(),
                BleOnTime = reader.ReadInt16(),
                BleOffTime = reader.ReadInt16(),
                MeasurementInterval = reader.ReadUInt16()
            };
            VerifyCrc(reader);
            return config;
        }

        /// <summary>
        /// A count, then per shock its time (uint32) and RMS acceleration X, Y, Z (floats).
        /// </summary>
        public static SmartSensorDamageReport BuildDamageReport(byte[] payload)
        {
            var reader = new BinaryReaderExt(payload);
            var count = reader.ReadByte();
            return new SmartSensorDamageReport
            {
                DamageReport = Enumerable.Range(0, count).Select(i => new SmartSensorDamageEvent
                {
                    Timestamp = reader.ReadUInt32(),
                    AccRmsX = reader.ReadSingle(),
                    AccRmsY = reader.ReadSingle(),
                    AccRmsZ = reader.ReadSingle()
                }).ToList()
            };
        }

        /// <summary>
        /// Interface error bits (microphone, SI7055, BMC150, accelerometer, magnetometer), the
        /// magnetometer axes' pass bits, positive and negative deflection X, Y, Z, microphone RMS
        /// and mean, max and min (int16), a count of SNRs and the SNRs, the two temperatures.
        /// </summary>
        public static SmartSensorSelfTest BuildSelfTest(byte[] payload)
        {
            var reader = new BinaryReaderExt(payload);
            var errors = reader.ReadByte();
            var axes = reader.ReadByte();
            Func<float[]> readAxes = () => new[] { reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle() };
            return new SmartSensorSelfTest
            {
                MicrophoneError = ByteUtils.GetBit(errors, 0),
                SI7055TemperatureError = ByteUtils.GetBit(errors, 1),
                BMC150TemperatureError = ByteUtils.GetBit(errors, 2),
                AccelerometerError = ByteUtils.GetBit(errors, 3),
                MagnetometerError = ByteUtils.GetBit(errors, 4),
                MagnetometerAxes = Enumerable.Range(0, 3).Select(i => ByteUtils.GetBit(axes, i)).ToArray(),
                AccelerometerPositiveDeflection = readAxes(),
                AccelerometerNegativeDeflection = readAxes(),
                MicrophoneRms = reader.ReadSingle(),
                MicrophoneMean = reader.ReadSingle(),
                MicrophoneMax = reader.ReadInt16(),
                MicrophoneMin = reader.ReadInt16(),
                MicrophoneSnrs = Enumerable.Range(0, reader.ReadByte()).Select(i => reader.ReadSingle()).ToList(),
                SI7055Temperature = reader.ReadSingle(),
                BMC150Temperature = reader.ReadSingle()
            };
        }

        /// <summary>
        /// Reads the CRC-16 closing a block and checks it against every byte read before it.
        /// </summary>
        public static void VerifyCrc(BinaryReaderExt reader)
        {
            reader.ReadAndVerifyCrc(r => r.ReadUInt16(), (crc, covered) => crc == SmartSensorCrc.Compute(covered),
                () => new SensorErrorException(new SmartSensorError(SmartSensorErrorType.InvalidResponse, SmartSensorErrorCode.CrcMismatch)));
        }
    }
}
