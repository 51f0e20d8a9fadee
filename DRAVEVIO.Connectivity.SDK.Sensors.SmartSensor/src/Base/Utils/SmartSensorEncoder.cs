using System;
using System.Globalization;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils
{
    /// <summary>
    /// Encodes the payloads of the requests (little-endian), in the layouts SmartSensorDecoder
    /// reads.
    /// </summary>
    internal static class SmartSensorEncoder
    {
        private const int MacLength = 6;

        /// <summary>
        /// A passkey is a number from 0 to 65535, sent as uint16; none is sent as an empty payload,
        /// which the sensor refuses.
        /// </summary>
        public static byte[] EncodePasskey(string passkey)
        {
            if (string.IsNullOrEmpty(passkey))
                return new byte[0];
            if (!ushort.TryParse(passkey, NumberStyles.None, CultureInfo.InvariantCulture, out var value))
                throw InvalidParameter();
            return BitConverter.GetBytes(value);
        }

        public static byte[] EncodePasskeys(AuthenticateResetRequest request)
        {
            return BitConverter.GetBytes(request.OldPassword).Concat(BitConverter.GetBytes(request.NewPassword)).ToArray();
        }

        public static byte[] EncodeTagConfig(SmartSensorTagConfig config)
        {
            var writer = new BinaryWriterExt();
            writer.Write(config.BleMode);
            writer.Write(config.BleAdvInterval);
            writer.Write(config.BleOnTime);
            writer.Write(config.BleOffTime);
            writer.Write(config.MeasurementInterval);
            return WithCrc(writer.ToArray());
        }

        /// <summary>
        /// Enabled flag, then for each day from Sunday a period count and per period its start and
        /// end in minutes of the day (uint16).
        /// </summary>
        public static byte[] EncodePowerSaving(SmartSensorPowerSavingConfig config)
        {
            var writer = new BinaryWriterExt();
            writer.Write(config.WeekConfig.IsEnabled);
            foreach (var day in Enum.GetValues(typeof(DayOfWeek)).Cast<DayOfWeek>())
            {
                var periods = config.WeekConfig[day].TimePeriods;
                writer.Write((byte)periods.Count);
                foreach (var period in periods)
                {
                    writer.Write((ushort)period.Start.TotalMinutes);
                    writer.Write((ushort)period.End.TotalMinutes);
                }
            }
            return writer.ToArray();
        }

        /// <summary>
        /// Enable flag, sensor type, start time (int32), the motor sensor's MAC (6 bytes, zeros
        /// when none).
        /// </summary>
        public static byte[] EncodeSpeedSync(SmartSensorSpeedSync request)
        {
            var mac = string.IsNullOrEmpty(request.MotorSensorMAC) ? new byte[MacLength] : ParseMac(request.MotorSensorMAC);
            var writer = new BinaryWriterExt();
            writer.Write(request.Enable);
            writer.Write((byte)request.SensorType);
            writer.Write(request.Timestamp);
            writer.Write(mac);
            return writer.ToArray();
        }

        public static byte[] WithCrc(byte[] block) => block.Concat(BitConverter.GetBytes(SmartSensorCrc.Compute(block))).ToArray();

        public static SensorErrorException InvalidParameter() => new SensorErrorException(new SmartSensorError(SmartSensorErrorType.InvalidParameter));

        private static byte[] ParseMac(string mac)
        {
            try
            {
                var bytes = mac.HexStringToByteArray();
                if (bytes.Length == MacLength)
                    return bytes;
            }
            catch (FormatException)
            {
            }
            throw InvalidParameter();
        }
    }
}
