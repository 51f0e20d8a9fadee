/*
 * Holds one decoded self-test record. EdwinDecoder.BuildSelfTest fills the properties through
 * LastResetReason for every firmware, in declaration order. It fills the last four only when the
 * version passes its Ver3_2_8 check, and otherwise they keep their default of zero.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models
{
    public class EdwinSelfTestData
    {
        public ushort Index { get; set; }
        public uint Timestamp { get; set; }
        public uint NumberOfVibrationsSuccessfulReadings { get; set; }
        public uint NumberOfVibraionsFailedReadings { get; set; }
        public uint NumberOfVibrationsTimeoutReadings { get; set; }
        public uint NumberOfTemperatureSuccessfulReadings { get; set; }
        public uint NumberOfTemperatureFailedReadings { get; set; }
        public uint NumberOfTemperatureTimeoutReadings { get; set; }
        public uint NumberOfBrownoutResets { get; set; }
        public uint NumberOfActivations { get; set; }
        public uint NumberOfFirmwareStartedUpdates { get; set; }
        public uint NumberOfFirmwareSuccessfulUpdates { get; set; }
        public uint NumberOfBroadcastedAdvertisingPackets { get; set; }
        public uint NumberOfReadBytes { get; set; }
        public uint NumberOfWrittenBytes { get; set; }
        public uint NumberOfReadHistorical { get; set; }
        public uint NumberOfReadTimeseries { get; set; }
        public uint MaxTemperature { get; set; }
        public uint MaxTemperatureTimestamp { get; set; }
        public uint TempRangeLess50 { get; set; }
        public uint TempRange50_65 { get; set; }
        public uint TempRangeOver65 { get; set; }
        public uint NumConnections { get; set; }
        /// <summary>
        /// Read with the decoder's fixed length of 16.
        /// </summary>
        public string PreviousBootedFWVersion { get; set; }
        public uint LastMeasurementIndex { get; set; }
        /// <summary>
        /// One raw byte; no mapping to reasons is done here.
        /// </summary>
        public byte LastResetReason { get; set; }

        // Sent from firmware 3.2.8 on.
        public byte BrownoutOccured { get; set; }
        public uint FirstRegistrationTimestamp { get; set; }
        /// <summary>
        /// Double-typed, but decoded from single-precision reads, so the extra precision carries no
        /// data.
        /// </summary>
        public double RemainingEnergy { get; set; }
        public double InitialEnergy { get; set; }
    }
}
