/*
 * Turns raw SALT device data into model objects and back-parses the hex-text protocol. Log buffers
 * are cut into fixed 8-byte records. Each record becomes a dispense entry or a typed event entry,
 * chosen by its type byte. Trend data is read from a power-level buffer and a manufacturer-data
 * buffer. A text response is handled in steps: first the header prefix is found, then that prefix
 * string is passed to the command, length and payload readers, which find their fields by offsets
 * counted from its length.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.EventLogs;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils
{
    internal static class SALTDecoder
    {
        private const int HexadecimalBase = 16;
        /// <summary>
        /// Reads 8-byte records: a little-endian 4-byte timestamp, a type byte, a signed
        /// temperature byte, then a little-endian 2-byte blockage value. Records whose timestamp is
        /// not above the same cutoff used in BuildEventLogEntries are dropped.
        /// </summary>
        internal static IEnumerable<SALTDispenseLogEntry> BuildDispenseLogEntries(byte[] recordedData)
        {
            var dispenseLogEntries = new List<SALTDispenseLogEntry>();
            for (int i = 0; i < recordedData.Length; i += 8)
            {
                var timeStamp = ByteUtils.ToUInt32(recordedData.Skip(i).Take(4).ToArray(), EndianRule.LittleEndian);
                if (timeStamp > 946684800)
                {
                    dispenseLogEntries.Add(new SALTDispenseLogEntry
                    {
                        Timestamp = timeStamp,
                        Type = (SALTLoggedDataType)recordedData[i + 4],
                        Temperature = (sbyte)recordedData[i + 5],
                        BlockageMonitor = ByteUtils.ToUShort(recordedData.Skip(i + 6).Take(2).ToArray(), EndianRule.LittleEndian),
                    });
                }
            }
            return dispenseLogEntries;
        }

        internal static IEnumerable<SALTEventLogEntry> BuildEventLogEntries(byte[] recordedData)
        {
            var eventLogEntries = new List<SALTEventLogEntry>();

            // Uses the same 8-byte record layout as BuildDispenseLogEntries, but the type byte and
            // the 2-byte value go to BuildEventLogEntry. That method picks the entry subclass and
            // what the value means.
            for (int i = 0; i < recordedData.Length; i += 8)
            {
                var timeStamp = ByteUtils.ToUInt32(recordedData.Skip(i).Take(4).ToArray(), EndianRule.LittleEndian);
                // only accept timestamps after Jan-01-2000
                if (timeStamp > 946684800)
                {
                    var eventLogEntry = BuildEventLogEntry(recordedData[i + 4], ByteUtils.ToUShort(recordedData.Skip(i + 6).Take(2).ToArray(), EndianRule.LittleEndian));
                    // BuildEventLogEntry only sets Type and the payload field, so the timestamp
                    // and temperature are filled in here.
                    eventLogEntry.Timestamp = timeStamp;
                    eventLogEntry.Temperature = (sbyte)recordedData[i + 5];
                    eventLogEntries.Add(eventLogEntry);
                }
            }
            return eventLogEntries;
        }

        internal static SALTTrend BuildTrendData(byte[] powerLevelData, byte[] manufacturerData)
        {
            var trend = new SALTTrend();
            using (var br = new BinaryReaderExt(powerLevelData, EndianRule.LittleEndian))
            {
                // Only the first byte of the power-level buffer is used, read as a signed value.
                trend.TxPowerLevel = br.ReadSByte();
            }
            using (var br = new BinaryReaderExt(manufacturerData, EndianRule.LittleEndian))
            {
                // Skips the first six bytes of the manufacturer data; the fields below start at
                // byte offset 6.
                br.ReadBytes(6);
                var fillLevel = br.ReadUInt16();
                // The byte becomes two hex digits and only the second one, the low nibble, is kept
                // as the size code; for example 0x23 gives "23", then "3", then 3.
                string cartridgeSize = br.ReadByte().ToString("X2");
                trend.CartridgeSize = GetCartridgeCapacity((SALTCartridgeSize)HexStringToByte(cartridgeSize.Substring(1, 1)));
                // Must run after CartridgeSize is set, because the percentage divides by that
                // capacity.
                trend.FillLevel = GetFillLevelInPercentage(fillLevel, trend.CartridgeSize);
                trend.RunTime = br.ReadByte();
                br.ReadByte(); // padding
                trend.DeviceStatus = br.ReadByte();
                // After the 12 bytes read so far, a 4-byte timestamp is read only when the buffer
                // is exactly 16 bytes long; otherwise Timestamp keeps its default.
                if (manufacturerData.Length == HexadecimalBase)
                    trend.Timestamp = EndianUtils.ChangeEndianRule(br.ReadUInt32(), EndianRule.BigEndian);
            }
            return trend;
        }

        internal static string GetString(byte[] data)
        {
            return data == null ? null : StringUtils.ToString(data);
        }

        internal static int HexStringToInt(string hex)
        {
            // Returns 0 on any conversion failure. BitConverter reads the bytes in the machine's
            // byte order.
            return ConvertHexSafe(hex, BitConverter.ToInt32);
        }

        internal static float HexStringToSingle(string hex)
        {
            return ConvertHexSafe(hex, BitConverter.ToSingle);
        }

        internal static short HexStringToShort(string hex)
        {
            return ConvertHexSafe(hex, BitConverter.ToInt16);
        }

        internal static ushort HexStringToUShort(string hex)
        {
            return ConvertHexSafe(hex, BitConverter.ToUInt16);
        }

        internal static byte HexStringToByte(string hex)
        {
            // Null or empty gives 0; Convert.ToByte with base 16 throws on text that is not hex or
            // is larger than "FF".
            return string.IsNullOrEmpty(hex) ? default(byte) : Convert.ToByte(hex, HexadecimalBase);
        }

        internal static sbyte HexStringToSByte(string hex)
        {
            // Base-16 parsing reads the digits as two's complement, so "FF" gives -1; null or
            // empty gives 0.
            return string.IsNullOrEmpty(hex) ? default(sbyte) : Convert.ToSByte(hex, HexadecimalBase);
        }

        internal static string HexStringToString(string hex)
        {
            return string.IsNullOrEmpty(hex) ? null : GetString(hex.HexStringToByteArray());
        }

        internal static string HexStringToFWVersion(string hex)
        {
            var version = HexStringToString(hex);
            if (version == null) return null;
            // Only a "V" at the very start is removed, so "V1.2" becomes "1.2".
            return Regex.Replace(version, "^V", string.Empty);
        }

        internal static SALTLubricationSchedule HexStringToLubricationSchedule(string hex)
        {
            // An empty hex string gives flags 0, which yields a zero time value and recurrence 0.
            var flags = HexStringToByte(hex);
            return new SALTLubricationSchedule
            {
                TimeValue = ByteUtils.GetBitsValue(flags, 0, 6),
                LubricationRecurrence = (SALTLubricationRecurrence)ByteUtils.GetBitsValue(flags, 6, 2)
            };
        }

        internal static DateTime? HexStringToDateTime(string hex)
        {
            var dateTimeStr = HexStringToString(hex);

            // Null or undecodable hex makes the parse fail, so the method returns null instead of
            // throwing.
            if (DateTime.TryParseExact(dateTimeStr, "dd.MM.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result))
            {
                return result;
            }

            return null;
        }

        internal static string TryDecodeHeader(string response)
        {
            // The returned prefix is the one callers pass to GetHeaderCommand, GetCompleteLength
            // and GetCompleteData.
            if (GetHeaderPrefix(response) == "Helloperma")
            {
                return "Helloperma";
            }

            if (GetConfigHeaderPrefix(response) == "HelloConfig")
            {
                return "HelloConfig";
            }

            return null;
        }

        internal static string GetHeaderPrefix(string response)
        {
            return GetSubstring(response, 0, 10);
        }

        internal static string GetConfigHeaderPrefix(string response)
        {
            return GetSubstring(response, 0, 11);
        }

        internal static byte GetHeaderCommand(string response, string prefix)
        {
            // The response is laid out as the prefix, then 2 hex chars of command, then 6 hex
            // chars of length.
            var stringByte = GetSubstring(response, prefix.Length, 2);
            return HexStringToByte(stringByte);
        }

        internal static int GetCompleteLength(string response, string prefix)
        {
            int lengthIndex = prefix.Length + 2;
            var lengthHex = GetSubstring(response, lengthIndex, 6);
            // The 6 hex digits give the length; "000010" gives 16.
            var length = Convert.ToInt32(lengthHex, HexadecimalBase);

            // For the "Helloperma" prefix the length is doubled, so "000010" becomes 32; for the
            // config prefix it is used as is.
            return prefix == "Helloperma" ? length * 2 : length;
        }

        internal static byte[] GetCompleteData(byte[] response, string prefix, int completeLength)
        {
            // Skips the prefix, the 2 command characters and the 6 length characters. For
            // "Helloperma" the payload starts at byte 18.
            var index = prefix.Length + 2 + 6; //6 for the length
            if (response == null || response.Length < index) return null;
            var length = completeLength;

            // Clamps to what is available: a 30-byte response with prefix "Helloperma" and
            // completeLength 20 yields only 12 bytes.
            if (response.Length - index < completeLength)
                length = response.Length - index;

            return response.Skip(index).Take(length).ToArray();
        }

        /// <summary>
        /// Reads the 2-char length at the start of the payload; the count covers the type byte plus
        /// the value.
        /// </summary>
        internal static int GetLength(string completeData)
        {
            string stringLength = GetSubstring(completeData, 0, 2);

            // Decoded data string must be * 2
            // One hexadecimal number is used to encode 4 bits. We need 2 hexadecimal numbers for 1 byte.
            return HexStringToByte(stringLength) * 2;
        }

        internal static SALTVariableType GetVariableType(string completeData)
        {
            var stringVariableType = GetSubstring(completeData, 2, 2);
            return (SALTVariableType)HexStringToByte(stringVariableType);

        }
        internal static string GetVariableValue(string completeData)
        {
            var lengthValue = GetLength(completeData);
            // For example, length "05" gives 10 hex chars; taking off the 2 type chars leaves 8
            // value chars starting at offset 4.
            var lengthVariable = lengthValue - 2; //2 for the variable type

            return GetSubstring(completeData, 4, lengthVariable);
        }

        internal static SALTPinStatus GetPinStatus(string completeData)
        {
            // The status is in the first two hex characters; the PIN and block-time readers start
            // after them at offset 2.
            var statusPinStr = GetSubstring(completeData, 0, 2);
            return (SALTPinStatus)HexStringToByte(statusPinStr);
        }

        internal static string GetPin(string completeData)
        {
            var stringPin = GetSubstring(completeData, 2, 8);
            // Reads 4 bytes (8 hex chars) and shifts each right by one bit, undoing the left shift
            // in EncodePin; for example 0x62 becomes 0x31.
            var pin = stringPin.HexStringToByteArray()?.Select(b => (byte)(b >> 1)).ToArray();
            return GetString(pin);
        }

        internal static ushort GetPinBlockTime(string completeData)
        {
            var pinBlockTimeStr = GetSubstring(completeData, 2, 4);
            // Reads 2 bytes after the status through BitConverter, so in machine byte order; too
            // short or bad input gives 0.
            return HexStringToUShort(pinBlockTimeStr);
        }

        /// <summary>
        /// Maps the log type byte to an entry subclass and decides how the shared 16-bit value is
        /// read. It may be a count, a code, a cartridge size from its low byte, or a voltage. Types
        /// with no payload ignore it, and unknown types get a base entry holding only Type.
        /// </summary>
        private static SALTEventLogEntry BuildEventLogEntry(byte eventType, ushort data)
        {
            switch ((SALTLoggedDataType)eventType)
            {
                case SALTLoggedDataType.PowerUp:
                    return new SALTPowerUpEventLogEntry
                    {
                        ResetState = data,
                        Type = (SALTLoggedDataType)eventType
                    };
                case SALTLoggedDataType.BatteryCheck:
                    return new SALTBatteryCheckEventLogEntry
                    {
                        BatteryLevel = (float)data / 128, //8 bit fix point format value
                        Type = (SALTLoggedDataType)eventType
                    };
                case SALTLoggedDataType.ChangeSettings:
                    return new SALTChangeSettingsEventLogEntry
                    {
                        NewRuntime = data,
                        Type = (SALTLoggedDataType)eventType
                    };
                case SALTLoggedDataType.Dispense:
                    return new SALTDispenseLogEntry
                    {
                        BlockageMonitor = data,
                        Type = (SALTLoggedDataType)eventType
                    };
                case SALTLoggedDataType.Purge:
                    return new SALTCurrentEventLogEntry
                    {
                        BlockageMonitor = data,
                        Type = (SALTLoggedDataType)eventType
                    };
                case SALTLoggedDataType.PutOnLC:
                    return new SALTPutOnLCEventLogEntry
                    {
                        LCSize = (SALTCartridgeSize)(byte)data,
                        Type = (SALTLoggedDataType)eventType
                    };
                case SALTLoggedDataType.Overcurrent:
                    return new SALTCurrentEventLogEntry
                    {
                        BlockageMonitor = data,
                        Type = (SALTLoggedDataType)eventType
                    };
                case SALTLoggedDataType.Undercurrent:
                    return new SALTCurrentEventLogEntry
                    {
                        BlockageMonitor = data,
                        Type = (SALTLoggedDataType)eventType
                    };
                case SALTLoggedDataType.HighTemperature:
                    return new SALTHighTemperatureEventLogEntry
                    {
                        Type = (SALTLoggedDataType)eventType
                    };
                case SALTLoggedDataType.LowTemperature:
                    return new SALTLowTemperatureEventLogEntry
                    {
                        Type = (SALTLoggedDataType)eventType
                    };
                case SALTLoggedDataType.UndefinedError:
                    return new SALTUndefinedErrorEventLogEntry
                    {
                        Error = data,
                        Type = (SALTLoggedDataType)eventType
                    };
                case SALTLoggedDataType.LowBattery:
                    return new SALTLowBatteryEventLogEntry
                    {
                        BatteryLevel = (float)data / 128, //8 bit fix point format value
                        Type = (SALTLoggedDataType)eventType
                    };
                case SALTLoggedDataType.Overload:
                    return new SALTOverloadEventLogEntry
                    {
                        Overload = data,
                        Type = (SALTLoggedDataType)eventType
                    };
                case SALTLoggedDataType.LCMissing:
                    return new SALTLCMissingEventLogEntry
                    {
                        LCSize = (SALTCartridgeSize)(byte)data,
                        Type = (SALTLoggedDataType)eventType
                    };
                case SALTLoggedDataType.L2CError:
                    return new SALTI2CErrorEventLogEntry
                    {
                        I2CError = data,
                        Type = (SALTLoggedDataType)eventType
                    };
                case SALTLoggedDataType.CoverUp:
                    return new SALTCoverUpEventLogEntry
                    {
                        LostDispenseCount = data,
                        Type = (SALTLoggedDataType)eventType
                    };
                case SALTLoggedDataType.LCMismatch:
                    return new SALTLCMismatchEventLogEntry
                    {
                        Type = (SALTLoggedDataType)eventType
                    };
                case SALTLoggedDataType.LCEmpty:
                    return new SALTLCEmptyEventLogEntry
                    {
                        Type = (SALTLoggedDataType)eventType
                    };
                case SALTLoggedDataType.Timeout:
                    return new SALTTimeoutEventLogEntry
                    {
                        MotorTimeOut = data,
                        Type = (SALTLoggedDataType)eventType
                    };
                case SALTLoggedDataType.DeltaU:
                    return new SALTDeltaUEventLogEntry
                    {
                        BatteryVoltage = (float)data / 128, //8 bit fix point format value
                        Type = (SALTLoggedDataType)eventType
                    };
                case SALTLoggedDataType.StartLongPauseTime:
                    return new SALTStartLongPauseTimeEventLogEntry
                    {
                        FailCount = data,
                        Type = (SALTLoggedDataType)eventType
                    };
                case SALTLoggedDataType.FullLift:
                    return new SALTFullLiftEventLogEntry
                    {
                        MotorCounter = data,
                        Type = (SALTLoggedDataType)eventType
                    };
                case SALTLoggedDataType.ChangeMotorRuntime:
                    return new SALTChangeMotorRuntimeEventLogEntry
                    {
                        NewMotorRuntime = data,
                        Type = (SALTLoggedDataType)eventType
                    };
                case SALTLoggedDataType.BleError:
                    return new SALTBleErrorEventLogEntry
                    {
                        BluetoothInfo = data,
                        Type = (SALTLoggedDataType)eventType
                    };
                case SALTLoggedDataType.StartCurrent:
                    return new SALTCurrentEventLogEntry
                    {
                        BlockageMonitor = data,
                        Type = (SALTLoggedDataType)eventType
                    };
                case SALTLoggedDataType.CommunicationError:
                    return new SALTCommunicationErrorEventLogEntry
                    {
                        ComError = data,
                        Type = (SALTLoggedDataType)eventType
                    };
                // Unknown type bytes still produce an entry, so no log record is silently lost
                // here.
                default:
                    return new SALTEventLogEntry
                    {
                        Type = (SALTLoggedDataType)eventType
                    };
            }
        }

        /// <summary>
        /// Returns null instead of throwing when the string is null or too short. That null flows
        /// through the hex helpers, which turn it into default values.
        /// </summary>
        private static string GetSubstring(string str, int startIndex, int length)
        {
            if (str == null || str.Length < startIndex + length) return null;

            return str.Substring(startIndex, length);
        }

        /// <summary>
        /// Any exception from hex parsing or from the converter, such as too few bytes, gives
        /// default(T), so bad input yields 0 rather than an error.
        /// </summary>
        private static T ConvertHexSafe<T>(string hex, Func<byte[], int, T> converter) where T : struct
        {
            try
            {
                var data = hex.HexStringToByteArray();
                return converter(data, 0);
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        /// <summary>
        /// Codes not listed give 0. GetFillLevelInPercentage then returns 0 for that case.
        /// </summary>
        private static ushort GetCartridgeCapacity(SALTCartridgeSize cartridgeSize)
        {
            switch (cartridgeSize)
            {
                case SALTCartridgeSize.LC500: return 500;
                case SALTCartridgeSize.LC750: return 750;
                case SALTCartridgeSize.LC1000: return 1000;
                case SALTCartridgeSize.LC1500: return 1500;
                case SALTCartridgeSize.LC2000: return 2000;
                case SALTCartridgeSize.LC60: return 60;
                case SALTCartridgeSize.LC120: return 120;
                case SALTCartridgeSize.LC250: return 250;
                default: break;
            }
            return 0;
        }

        private static float GetFillLevelInPercentage(ushort cartridgeFillLevel, ushort cartridgeSize)
        {
            // For example, fill level 375 on a 750 cartridge gives 50; a zero capacity gives 0
            // instead of dividing by zero.
            return cartridgeSize == 0 ? 0 : ((float)cartridgeFillLevel / (float)cartridgeSize) * 100;
        }
    }
}
