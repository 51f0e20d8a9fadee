/*
 * Collects one self-test record: a ushort Index; nested VibrationReadingModel,
 * TemperatureReadingModel, FirmwareUpdateModel and TemperatureStatus objects; and many counters.
 * Every value-type property other than Index is nullable, so null separates a missing field from
 * zero. Index alone reads 0 when it is unset.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    public class SensorEdwinSelfTestValueModel
    {
        public ushort Index { get; set; }

        public uint? Timestamp { get; set; }

        public VibrationReadingModel VibrationReading { get; set; }

        public TemperatureReadingModel TemperatureReading { get; set; }

        public uint? NumberOfActivations { get; set; }

        public FirmwareUpdateModel FirmwareUpdate { get; set; }

        public uint? NumberOfBroadcastedAdvertisingPackets { get; set; }

        public uint? NumberOfReadBytes { get; set; }

        public uint? NumberOfWrittenBytes { get; set; }

        public uint? NumberOfReadHistorical { get; set; }

        public uint? NumberOfReadTimeseries { get; set; }

        public uint? NumberOfConnections { get; set; }

        public TemperatureStatus TemperatureStatus { get; set; }

        /// <summary>
        /// A plain string. No version format is parsed or checked here.
        /// </summary>
        public string PreviousBootedFirmwareVersion { get; set; }

        public uint? LastMeasurementIndex { get; set; }

        public uint? NumberOfBrownoutResets { get; set; }

        public byte? LastResetReason { get; set; }

        public byte? BrownoutOccured { get; set; }

        public uint? FirstRegistrationTimestamp { get; set; }

        public double? RemainingEnergy { get; set; }

        public double? InitialEnergy { get; set; }
    }
}
