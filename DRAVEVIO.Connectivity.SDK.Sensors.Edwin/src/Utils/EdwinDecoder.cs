/*
 * Turns sensor byte records into settings, nameplate and self-test models. Each builder wraps the
 * input in one reader and assigns properties in an object initializer, and C#'s left-to-right
 * initializer evaluation is what fixes the field order. Only the self-test builder takes the
 * firmware version, because its record has four more fields from Ver3_2_8 on. None of these
 * builders reads a checksum.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Utils
{
    /// <summary>
    /// Decodes the sensor's little-endian records.
    /// </summary>
    internal static class EdwinDecoder
    {
        /// <summary>
        /// Fixed length of PreviousBootedFWVersion in the self-test record.
        /// </summary>
        private const int VersionLength = 16;

        /// <summary>
        /// Reads AdInterval then Flags, each a UInt16. ReadSettingsProcessor rejects input shorter
        /// than four bytes before calling this.
        /// </summary>
        public static EdwinSettings BuildSettings(byte[] data)
        {
            using (var reader = new BinaryReaderExt(data))
            {
                return new EdwinSettings { AdInterval = reader.ReadUInt16(), Flags = reader.ReadUInt16() };
            }
        }

        /// <summary>
        /// Reads the part number at NameplatePartNumberLength, a UInt16 speed, then one mode byte,
        /// the same order EdwinEncoder.EncodeNameplate writes. The mode cast has no range check, so
        /// a byte other than 0 or 1 becomes an unnamed enum value.
        /// </summary>
        public static EdwinNameplate BuildNameplate(byte[] data)
        {
            using (var reader = new BinaryReaderExt(data))
            {
                return new EdwinNameplate
                {
                    PartNumber = reader.ReadString(SensorParameters.NameplatePartNumberLength),
                    NominalSpeed = reader.ReadUInt16(),
                    OperatingMode = (EdwinOperatingMode)reader.ReadByte()
                };
            }
        }

        /// <summary>
        /// Base layout: a UInt16 index, twenty-two UInt32 values (Timestamp through
        /// NumConnections), the version string at VersionLength, a UInt32 measurement index and the
        /// reset-reason byte.
        /// </summary>
        public static EdwinSelfTestData BuildSelfTest(byte[] data, string firmware)
        {
            using (var r = new BinaryReaderExt(data))
            {
                var selfTest = new EdwinSelfTestData
                {
                    Index = r.ReadUInt16(),
                    Timestamp = r.ReadUInt32(),
                    NumberOfVibrationsSuccessfulReadings = r.ReadUInt32(),
                    NumberOfVibraionsFailedReadings = r.ReadUInt32(),
                    NumberOfVibrationsTimeoutReadings = r.ReadUInt32(),
                    NumberOfTemperatureSuccessfulReadings = r.ReadUInt32(),
                    NumberOfTemperatureFailedReadings = r.ReadUInt32(),
                    NumberOfTemperatureTimeoutReadings = r.ReadUInt32(),
                    NumberOfBrownoutResets = r.ReadUInt32(),
                    NumberOfActivations = r.ReadUInt32(),
                    NumberOfFirmwareStartedUpdates = r.ReadUInt32(),
                    NumberOfFirmwareSuccessfulUpdates = r.ReadUInt32(),
                    NumberOfBroadcastedAdvertisingPackets = r.ReadUInt32(),
                    NumberOfReadBytes = r.ReadUInt32(),
                    NumberOfWrittenBytes = r.ReadUInt32(),
                    NumberOfReadHistorical = r.ReadUInt32(),
                    NumberOfReadTimeseries = r.ReadUInt32(),
                    MaxTemperature = r.ReadUInt32(),
                    MaxTemperatureTimestamp = r.ReadUInt32(),
                    TempRangeLess50 = r.ReadUInt32(),
                    TempRange50_65 = r.ReadUInt32(),
                    TempRangeOver65 = r.ReadUInt32(),
                    NumConnections = r.ReadUInt32(),
                    PreviousBootedFWVersion = r.ReadString(VersionLength),
                    LastMeasurementIndex = r.ReadUInt32(),
                    LastResetReason = r.ReadByte()
                };
                // Reads continue from where the base layout ended. The extension is a brownout
                // byte, a UInt32 timestamp and two singles, in that order.
                if ((EdwinVersion)firmware >= FirmwareVersions.Ver3_2_8)
                {
                    selfTest.BrownoutOccured = r.ReadByte();
                    selfTest.FirstRegistrationTimestamp = r.ReadUInt32();
                    // Single-precision reads widened to the double properties.
                    selfTest.RemainingEnergy = r.ReadSingle();
                    selfTest.InitialEnergy = r.ReadSingle();
                }
                return selfTest;
            }
        }
    }
}
