/*
 * Builds the hex-text values and raw bytes that are sent to a SALT device, as the counterpart of
 * the parsing in SALTDecoder. Numbers go through BitConverter, PINs are bit-shifted, and schedules
 * are packed into bit fields, each in the same way the decoder reverses it.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using System;
using System.Globalization;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils
{
    internal static class SALTEncoder
    {
        internal static string EncodeCompleteLength(int value)
        {
            // Writes six uppercase hex digits, so 32 becomes "000020", matching the 6-character
            // field that GetCompleteLength reads.
            return value.ToString("X6");
        }

        internal static string EncodeInt(int value)
        {
            // BitConverter uses the machine byte order, the same one the decoder's HexStringToInt
            // assumes.
            return BitConverter.GetBytes(value).ByteArrayToString();
        }

        internal static string EncodeSingle(float value)
        {
            return BitConverter.GetBytes(value).ByteArrayToString();
        }

        internal static string EncodeShort(short value)
        {
            return BitConverter.GetBytes(value).ByteArrayToString();
        }

        internal static string EncodeByte(byte value)
        {
            return value.ToString("X2");
        }

        internal static string EncodeSByte(sbyte value)
        {
            // A negative value is written as its two's-complement byte, so -1 becomes "FF".
            return value.ToString("X2");
        }

        internal static string EncodeString(string value)
        {
            // Null or empty input gives an empty string rather than null.
            if (string.IsNullOrEmpty(value)) return string.Empty;

            var data = value.StringToBytes(value.Length, "-");
            return data.ByteArrayToString();
        }

        internal static string EncodeLubricationSchedule(SALTLubricationSchedule schedule)
        {
            if (schedule == null) return null;
            byte flags = 0;
            ByteUtils.SetBitsValue(ref flags, 0, 6, schedule.TimeValue);
            // Time value goes into the low six bits and recurrence into the top two, mirroring
            // HexStringToLubricationSchedule.
            ByteUtils.SetBitsValue(ref flags, 6, 2, (byte)schedule.LubricationRecurrence);
            return EncodeByte(flags);
        }

        internal static string EncodeDateTimeValue(DateTime date)
        {
            var dateTime = date.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
            return EncodeString(dateTime);
        }

        internal static string EncodePin(string pin)
        {
            if (string.IsNullOrEmpty(pin)) return string.Empty;

            // Each byte is shifted left by one bit, which GetPin undoes. A byte at 0x80 or above
            // loses its top bit.
            var pinBytes = pin.StringToBytes(pin.Length, "-").Select(b => (byte)(b << 1)).ToArray();
            return pinBytes.ByteArrayToString();
        }

        internal static byte[] GetEncodedUtcTime()
        {
            // Current Unix seconds are written as 4 little-endian bytes, the same timestamp layout
            // the log records use.
            var utcTime = (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            using (var writerExt = new BinaryWriterExt(EndianRule.LittleEndian))
            {
                writerExt.Write(utcTime);
                return writerExt.ToArray();
            }
        }
    }
}
