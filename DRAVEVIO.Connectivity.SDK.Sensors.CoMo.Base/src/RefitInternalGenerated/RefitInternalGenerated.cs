/*
 * Turns little-endian byte payloads into model objects, and also declares a marker attribute with
 * two flags and no behavior. Most decoders wrap the bytes in a BinaryReaderExt and read fields one
 * after another, so the order of reads is the wire layout, and several layouts end with a CRC read
 * through ReadAndVerifyCrc. The battery decoders change layout by comparing the firmware string
 * with 5.6.6. The raw-data and firmware-log decoders split one buffer into records and hand each
 * record to a smaller decoder. Three header helpers read flag bits from the first header byte, and
 * no method keeps state between calls.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Dynamic;
using System.Linq;
using System.Net.Http;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

// ReSharper disable RedundantNameQualifier
// ReSharper disable InconsistentNaming

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.RefitInternalGenerated
{
    /// <summary>
    /// Carries only its two public bool fields and has no behavior of its own; AttributeUsage
    /// allows it on classes, constructors, delegates, enums, events, fields, interfaces, methods,
    /// properties and structs.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Delegate | global::System.AttributeTargets.Enum | global::System.AttributeTargets.Event | global::System.AttributeTargets.Field | global::System.AttributeTargets.Interface | global::System.AttributeTargets.Method | global::System.AttributeTargets.Property | global::System.AttributeTargets.Struct)]
    sealed class PreserveAttribute : global::System.Attribute
    {
        public bool AllMembers;

        public bool Conditional;
    }
}


namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils
{
    using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
    using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
    using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
    using Core.Utils;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal static partial class CoMoDecoder
    {
        /// <summary>
        /// Gets a value indicating whether an encoded payload has an error flag
        /// </summary>
        /// <param name="header">Payload header</param>
        /// <returns>Zero when reading otherwise one</returns>
        internal static bool IsError(byte[] header)
        {
            // Only the first header byte is read, so the header must hold at least one byte or
            // indexing throws.
            return ByteUtils.GetBit(header[0], 0);
        }

        /// <summary>
        /// Gets a value indicating whether an encoded payload has an EOT flag
        /// </summary>
        /// <param name="header">Payload header</param>
        /// <returns>Zero when not End of transmission otherwise 1</returns>
        internal static bool IsEot(byte[] header)
        {
            // Uses the same first byte as IsError, one bit further along, so both flags can be set
            // at once.
            return ByteUtils.GetBit(header[0], 1);
        }

        /// <summary>
        /// Gets the sequence Number of the given response <see cref="CoMoEncodedResponse"/> messageId
        /// </summary>
        /// <param name="header">Payload header</param>
        /// <returns>
        /// 00 - Request/No Sequence Number
        /// 01 - Sequence Number 0
        /// 10 - Sequence Number 1
        /// 11 - Sequence Number 2
        /// </returns>
        internal static int GetSequenceNumber(byte[] header)
        {
            // The two-bit field starts at bit 2 as passed to GetBitsValue, above the error and EOT
            // bits of the same byte.
            return ByteUtils.GetBitsValue(header[0], 2, 2);
        }

        /// <summary>
        /// Fixed layout of 29 bytes before the CRC: three one-byte RMS thresholds, two float
        /// sampling rates, then the same 18-byte advertising and trend block that BuildTagConfig
        /// reads.
        /// </summary>
        internal static CoMoExtendedTagConfig BuildExtendedTagConfig(byte[] data)
        {
            var result = new CoMoExtendedTagConfig();
            using (var r = new BinaryReaderExt(data, EndianRule.Little))
            {
                result.RmsThrshldX = r.ReadByte();
                result.RmsThrshldY = r.ReadByte();
                result.RmsThrshldZ = r.ReadByte();
                result.AccSampFreq = r.ReadSingle();
                result.MagSampFreq = r.ReadSingle();
                result.BleFastAdvInterval = r.ReadUInt16();
                result.BleFastAdvDuration = r.ReadUInt32();
                result.BleSlowAdvInterval = r.ReadUInt16();
                result.BleSlowAdvDuration = r.ReadUInt32();
                result.BleOffDuration = r.ReadUInt32();
                result.TrendInterval = r.ReadUInt16();
                result.CrcField = r.ReadAndVerifyCrc();
            }

            return result;
        }

        /// <summary>
        /// Both branches consume the same first 60 bytes, so the 20-byte block of on-time, charge,
        /// average and lifetime always starts at offset 60.
        /// </summary>
        internal static CoMoBatteryMonitoringMatrix DecodeBatteryMonitoringMatrix(byte[] data, string firmware)
        {
            var result = new CoMoBatteryMonitoringMatrix();
            using (var r = new BinaryReaderExt(data, EndianRule.Little))
            {
                // Older firmware puts the matrix first, in a 60-byte area: 13 entries of a 4-byte
                // average current (52 bytes) plus two floats.
                if (firmware.ToVersion() < "5.6.6".ToVersion())
                {
                    var areaSize = 60;
                    // These bytes are decoded as the older 13-entry matrix because the same
                    // firmware check is made again inside DecodeBatteryMatrixConfiguration.
                    var batteryEntDataArea = r.ReadBytes(areaSize);
                    result.BatteryMatrixConfig = DecodeBatteryMatrixConfiguration(batteryEntDataArea, firmware);
                }
                else
                    r.ReadBytes(60);  // Skip Monitoring matrix
                // Read order is an unsigned 64-bit on-time, two floats and a signed 32-bit
                // lifetime, 20 bytes in all.
                result.SystemOnTimeMilliseconds = r.ReadUInt64();
                result.ConsumedBatteryChargeAh = r.ReadSingle();
                result.MovingAverageConsumptionAh = r.ReadSingle();
                result.RemainingBatteryLifetime = r.ReadInt32();

                if (firmware.ToVersion() >= "5.6.6".ToVersion())
                {
                    // 362 bytes is 17 entries of a 4-byte float plus an 8-byte time (204 bytes),
                    // two floats (8) and 150 trailing bytes that the matrix decoder skips.
                    var areaSize = 362;
                    var batteryEntDataArea = r.ReadBytes(areaSize);
                    result.BatteryMatrixConfig = DecodeBatteryMatrixConfiguration(batteryEntDataArea, firmware);
                    // Only the newer layout ends with a CRC read; the older path returns after the
                    // lifetime field without reading one.
                    r.ReadAndVerifyCrc();
                }
            }
            return result;
        }

        internal static CoMoBatteryMatrixConfig DecodeBatteryMatrixConfiguration(byte[] data, string firmware)
        {
            var result = new CoMoBatteryMatrixConfig();
            result.BatteryMonitoringList = new List<CoMoBatteryMatrixEntry>();
            // The entry count depends on firmware: 17 entries from 5.6.6, 13 before, whose entries
            // carry no time. The list index becomes the operation number, so entry order matters.
            var ix = firmware.ToVersion() >= "5.6.6".ToVersion() ? 17 : 13;
            using (var r = new BinaryReaderExt(data, EndianRule.Little))
            {
                for (var i = 0; i < ix; i++)
                {
                    // Each entry is read as a float current followed by a 64-bit time only on
                    // newer firmware, so one entry takes 12 bytes there and 4 bytes before.
                    result.BatteryMonitoringList.Add(new CoMoBatteryMatrixEntry()
                    {
                        Operation = i,
                        AvgCurrentAmps = r.ReadSingle(),
                        TimeMS = firmware.ToVersion() >= "5.6.6".ToVersion() ? r.ReadUInt64() : 0,
                    });
                }
                // The initial charge and the leakage floats come straight after the last entry, at
                // offset 52 on older firmware and 204 on newer.
                result.BatteryInitalChargeAh = r.ReadSingle();
                result.BatteryLeakageAt25DegAh = r.ReadSingle();
                if (firmware.ToVersion() >= "5.6.6".ToVersion())
                {
                    // The 150 bytes are consumed and thrown away, which brings the newer area to
                    // 362 bytes.
                    r.ReadBytes(150);
                }
            }
            return result;
        }

        /// <summary>
        /// Each record is a 32-byte header followed by the number of body bytes that its BufferSize
        /// field names, so the stream must hold whole records back to back.
        /// </summary>
        internal static List<CoMoRawDataResult> BuildRawDataResult(byte[] data)
        {
            var result = new List<CoMoRawDataResult>();
            using (var r = new BinaryReaderExt(data, EndianRule.Little))
            {
                // Loops while at least two unread bytes remain, so one trailing byte is left
                // unread and an empty buffer yields an empty list.
                while (r.BaseStream.Position < r.BaseStream.Length - 1)
                {
                    var raw = new CoMoRawDataResult();
                    raw.Header = BuildRawHeader(r.ReadBytes(32));
                    // BufferSize is unsigned and is cast to int for the read; with a size of 100,
                    // the next header starts 132 bytes after this one.
                    raw.Bytes = r.ReadBytes((int)raw.Header.BufferSize);
                    result.Add(raw);
                }

            }
            return result;
        }

        /// <summary>
        /// Field widths add up to 4+4+2+4+1+1+4+4+2+2+4 = 32 bytes, which is exactly the slice that
        /// BuildRawDataResult passes in.
        /// </summary>
        internal static CoMoRawDataBufferHeader BuildRawHeader(byte[] data)
        {
            var result = new CoMoRawDataBufferHeader();
            using (var r = new BinaryReaderExt(data, EndianRule.Little))
            {
                result.BufferSize = r.ReadUInt32();
                result.Timestamp = r.ReadUInt32();
                result.TimestampMs = r.ReadUInt16();
                result.DataRate = r.ReadSingle();
                result.DataType = r.ReadByte();
                result.DataHealth = r.ReadByte();
                result.PayloadSize = r.ReadUInt32();
                result.Resolution = r.ReadSingle();
                result.UnitOfMeasure = r.ReadUInt16();
                result.NoOfSamples = r.ReadUInt16();
                result.CalibrationConstant = r.ReadSingle();
            }
            return result;
        }

        internal static string GetFirmwareVersion(byte[] data)
        {
            // The bytes are turned into text only through ToSanitizedString, with no further
            // parsing.
            var version = data.ToSanitizedString();
            return version;
        }

        /// <summary>
        /// Reads three single bytes in turn: the user request, the sensor reply and the role.
        /// </summary>
        internal static CoMoPasskey GetAuthenticationResult(byte[] data)
        {
            var response = new CoMoPasskey();
            using (var r = new BinaryReaderExt(data, EndianRule.Little))
            {
                response.UserRequest = r.ReadByte();
                response.SensorReply = r.ReadByte();
                response.Role = r.ReadByte();
            }

            return response;
        }

        internal static float BuildBatteryVoltage(byte[] data)
        {
            // The -1 is always replaced by the float read below before the method returns.
            float result = -1;
            using (var r = new BinaryReaderExt(data, EndianRule.Little))
            {
                // Only the first four bytes are read as a little-endian float, and any later bytes
                // are ignored.
                result = r.ReadSingle();
            }
            return result;
        }

        internal static ComoRtcConfig BuildRtcConfig(byte[] data)
        {
            var result = new ComoRtcConfig();
            using (var r = new BinaryReaderExt(data, EndianRule.Little))
            {
                // Three unsigned 32-bit values in a row, 12 bytes in all: epoch seconds,
                // microseconds and a status word.
                result.EpochTime = r.ReadUInt32();

                result.MicroSeconds = r.ReadUInt32();

                result.Status = r.ReadUInt32();
            }
            return result;
        }

        /// <summary>
        /// Yields the eight bits of the byte from most to least significant by testing the top bit
        /// and then shifting left; for example, 5 yields 0,0,0,0,0,1,0,1.
        /// </summary>
        internal static IEnumerable<int> GetBits(byte value)
        {
            int i = 0;
            while (i < 8)
            {
                yield return ((value & 128) == 0) ? 0 : 1;
                // Shifting a byte in place drops the old top bit, so after eight steps every bit
                // has reached the 128 position once.
                value <<= 1;
                i++;
            }
        }

        /// <summary>
        /// Object initializers run in source order, so each nested block reads its fields in the
        /// order written, and moving any member would shift every later field.
        /// </summary>
        internal static CoMoSelfTest BuildSelfTest(byte[] data)
        {
            var result = new CoMoSelfTest();
            using (var r = new BinaryReaderExt(data, EndianRule.Little))
            {
                // The time and the three identity fields take 4+6+16+6 = 32 bytes before the
                // per-component results begin.
                result.Time = r.ReadUInt32();
                result.BLEMacAddress = r.ReadBytes(6);
                result.BLEName = r.ReadBytes(16);
                result.WirelessHARTMacAddr = r.ReadBytes(6);
                // Each component block starts with a 16-bit health word, and the blocks together
                // take 130 bytes: 18 for the chip, 2 for flash, 6 each for RTC and MCU, 32 for
                // each three-axis sensor, 12 for each single-channel one, 6 for temperature and 4
                // for RSSI.
                result.SensorSelfTestData = new CoMoSelfTest.CoMoSelfTestData()
                {
                    WhChipSelfTest = new CoMoSelfTest.CoMoWHChipSelfTest()
                    {
                        Health = new CoMoSelfTest.WHChipSelfTestHealth(r.ReadUInt16()),
                        ApiVersion = r.ReadByte(),
                        SerialNumber = r.ReadBytes(8),
                        HwModel = r.ReadByte(),
                        HwRevision = r.ReadByte(),
                        SwMajorRevision = r.ReadByte(),
                        SwMinorRevision = r.ReadByte(),
                        SwPatchNumber = r.ReadByte(),
                        SwBuildNumber = r.ReadBytes(2),
                    },
                    ExFlashSelfTest = new CoMoSelfTest.CoMoExFlashSelfTest()
                    {
                        Health = new CoMoSelfTest.ExFlashSelfTestHealth(r.ReadUInt16())
                    },
                    RTCSelfTest = new CoMoSelfTest.CoMoRTCSelfTest()
                    {
                        Health = new CoMoSelfTest.RTCSelfTestHealth(r.ReadUInt16()),
                        ComoTime = r.ReadUInt32()
                    },
                    McuSelfTest = new CoMoSelfTest.CoMoMcuSelfTest()
                    {
                        Health = new CoMoSelfTest.McuSelfTestHealth(r.ReadUInt16()),
                        MeasureTemperature = r.ReadUInt32(),
                    },
                    NarrowBandAccSelfTest = new CoMoSelfTest.CoMoNarrowBandAccSelfTest()
                    {
                        Health = new CoMoSelfTest.NarrowBandAccSelfTestHealth(r.ReadUInt16()),
                        RmsX = r.ReadSingle(),
                        MinX = r.ReadInt16(),
                        MaxX = r.ReadInt16(),
                        AverageX = r.ReadInt16(),
                        RmsY = r.ReadSingle(),
                        MinY = r.ReadInt16(),
                        MaxY = r.ReadInt16(),
                        AverageY = r.ReadInt16(),
                        RmsZ = r.ReadSingle(),
                        MinZ = r.ReadInt16(),
                        MaxZ = r.ReadInt16(),
                        AverageZ = r.ReadInt16(),
                    },
                    WideBandAccSelfTest = new CoMoSelfTest.CoMoWideBandAccSelfTest()
                    {
                        Health = new CoMoSelfTest.WideBandAccSelfTestHealth(r.ReadUInt16()),
                        Rms = r.ReadSingle(),
                        Min = r.ReadInt16(),
                        Max = r.ReadInt16(),
                        Average = r.ReadInt16(),
                    },
                    MagnetometerSelfTest = new CoMoSelfTest.CoMoMagnetometerSelfTest()
                    {
                        Health = new CoMoSelfTest.MagnetometerSelfTestHealth(r.ReadUInt16()),
                        RmsX = r.ReadSingle(),
                        MinX = r.ReadInt16(),
                        MaxX = r.ReadInt16(),
                        AverageX = r.ReadInt16(),
                        RmsY = r.ReadSingle(),
                        MinY = r.ReadInt16(),
                        MaxY = r.ReadInt16(),
                        AverageY = r.ReadInt16(),
                        RmsZ = r.ReadSingle(),
                        MinZ = r.ReadInt16(),
                        MaxZ = r.ReadInt16(),
                        AverageZ = r.ReadInt16(),
                    },
                    DigitalMicSelfTest = new CoMoSelfTest.CoMoDigitalMicSelfTest()
                    {
                        Health = new CoMoSelfTest.DigitalMicSelfTestHealth(r.ReadUInt16()),
                        Rms = r.ReadSingle(),
                        Min = r.ReadInt16(),
                        Max = r.ReadInt16(),
                        Average = r.ReadInt16(),
                    },
                    TemperatureSelfTest = new CoMoSelfTest.CoMoTemperatureSelfTest()
                    {
                        Health = new CoMoSelfTest.TemperatureSelfTestHealth(r.ReadUInt16()),
                        SkinTemperature = r.ReadSingle(),
                    },
                    RSSISelfTestSelfTest = new CoMoSelfTest.CoMoRSSISelfTestSelfTest()
                    {
                        Health = new CoMoSelfTest.RSSISelfTestSelfTestHealth(r.ReadUInt16()),
                        CoMoFetchedRSSIdBm = r.ReadSByte(),
                        CoMoFetchedRSSIChannelIndexdBm = r.ReadSByte()
                    }
                };

                // After 162 bytes of fields, the record ends with the CRC read.
                result.Crc = r.ReadAndVerifyCrc();
            }

            return result;
        }

        internal static float? BuildCalibrationOffset(byte[] data)
        {
            // Once the float read returns, the result is always non-null, even though the type is
            // nullable.
            float? result = null;
            using (var r = new BinaryReaderExt(data, EndianRule.Little))
            {
                result = r.ReadSingle();
            }
            return result;
        }

        internal static CoMoCalibrationMEMSOffset BuildCalibrationMEMSOffset(byte[] data)
        {
            var result = new CoMoCalibrationMEMSOffset();
            var calData = new CoMoCalibrationConstantData();
            using (var r = new BinaryReaderExt(data, EndianRule.Little))
            {
                // Three consecutive little-endian floats, one per axis in X, Y, Z order, 12 bytes
                // in all.
                calData.CalibrationConstantX = r.ReadSingle();
                calData.CalibrationConstantY = r.ReadSingle();
                calData.CalibrationConstantZ = r.ReadSingle();
            }

            result.CalibrationData = calData;
            return result;
        }

        internal static CoMoBatteryMode DecodeBatteryMode(byte[] manufacturerData)
        {
            // Reads the fifth byte, so manufacturer data must hold at least five bytes; the
            // two-bit field starting at bit 2 is cast to the enum without checking that the value
            // is defined.
            var batteryModeChar = manufacturerData[4];
            var intRepresentationBatteryMode = ByteUtils.GetBitsValue(batteryModeChar, 2, 2);
            return (CoMoBatteryMode)intRepresentationBatteryMode;
        }

        internal static CoMoTagConfig BuildTagConfig(byte[] data)
        {
            var result = new CoMoTagConfig();
            using (var r = new BinaryReaderExt(data, EndianRule.Little))
            {
                // The same 18-byte advertising and trend block that ends the extended tag config,
                // here with no thresholds or sampling rates in front of it.
                result.BleFastAdvInterval = r.ReadUInt16();
                result.BleFastAdvDuration = r.ReadUInt32();
                result.BleSlowAdvInterval = r.ReadUInt16();
                result.BleSlowAdvDuration = r.ReadUInt32();
                result.BleOffDuration = r.ReadUInt32();
                result.TrendInterval = r.ReadUInt16();
                result.CrcField = r.ReadAndVerifyCrc();
            }

            return result;
        }

        internal static List<CoMoFirmwareLogEntry> BuildFirmwareLog(byte[] data)
        {
            // Splits the buffer into 32-byte groups by integer-dividing each byte index by 32; for
            // example, 70 bytes give groups of 32, 32 and 6, and each group goes to BuildLogEntry
            // in order.
            return data.Select((p, i) => new { Index = i, Value = p })
                       .GroupBy(p => p.Index / 32, p => p.Value)
                       .Select(b => BuildLogEntry(b.ToArray()))
                       .ToList();
        }

        private static CoMoFirmwareLogEntry BuildLogEntry(byte[] data)
        {
            var result = new CoMoFirmwareLogEntry();
            result.Header = new CoMoFirmwareLogDataHeader();
            using (var r = new BinaryReaderExt(data, EndianRule.Little))
            {
                // The level is taken from the bits that GetBitsValue(0, 3) selects in the first
                // byte, and the rest of that byte is ignored.
                result.Header.LogType = (CoMoFirmwareLogLevel)((byte)r.ReadByte()).GetBitsValue(0, 3);
                result.Header.DataType = (CoMoFirmwareLogType)r.ReadByte();
                // Two bytes after the data type are skipped, so the timestamp sits at offset 4 and
                // the payload at offset 8 of each entry.
                r.ReadBytes(2);
                result.Timestamp = r.ReadUInt32();
                // The payload length depends on the log type (8, 4 or 13 bytes), and any other
                // type leaves Payload unset.
                switch (result.Header.DataType)
                {
                    case CoMoFirmwareLogType.Basic:
                        result.Payload = BuildBasicLogData(r.ReadBytes(8));
                        break;

                    case CoMoFirmwareLogType.Reset:
                        result.Payload = BuildResetReasonLogData(r.ReadBytes(4));
                        break;

                    case CoMoFirmwareLogType.Security:
                        result.Payload = BuildSecurityLogData(r.ReadBytes(13));
                        break;

                    default: break;
                }
            }
            return result;
        }

        private static ICoMoLogData BuildBasicLogData(byte[] data)
        {
            using (var r = new BinaryReaderExt(data, EndianRule.Little))
            {
                // Only four single-byte codes are read from the eight bytes that BuildLogEntry
                // hands over.
                return new CoMoBasicErrorLogData()
                {
                    ErrorCode = r.ReadByte(),
                    PlatformCode = r.ReadByte(),
                    PeripheralCode = r.ReadByte(),
                    ApplicationCode = r.ReadByte(),
                };
            }
        }

        private static ICoMoLogData BuildResetReasonLogData(byte[] data)
        {
            using (var r = new BinaryReaderExt(data, EndianRule.Little))
            {
                // The four bytes are read as an unsigned 32-bit value and cast to the reset-reason
                // enum, whether or not the value is a named member.
                return new CoMoResetReasonLogData()
                {
                    ResetReason = (CoMoResetReason)r.ReadUInt32()
                };
            }
        }

        private static ICoMoLogData BuildSecurityLogData(byte[] data)
        {
            using (var r = new BinaryReaderExt(data, EndianRule.Little))
            {
                // The 13 bytes are three single bytes, a signed 32-bit status and a 6-byte MAC.
                return new CoMoSecurityLogData()
                {
                    UserRole = r.ReadByte(),
                    EventType = (LoginEventType)r.ReadByte(),
                    TargetedComponent = (TargetComponent)r.ReadByte(),
                    Status = r.ReadInt32(),
                    UserMAC = r.ReadBytes(6).GetReversedBytes().ByteArrayToString()
                };
            }
        }
    }
}
