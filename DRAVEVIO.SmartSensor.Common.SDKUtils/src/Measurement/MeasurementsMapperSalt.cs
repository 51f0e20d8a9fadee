/*
 * Maps SALT device measurement entries into named measurement fields, where each entry holds a
 * current trend, a dispense log entry, or both. A trend takes precedence: it yields transmit
 * power, fill level, run time and device status, and its timestamp is the one used. An entry with
 * only a dispense log yields temperature and blockage-monitor fields stamped with the log's
 * timestamp. GetMeasurementPoints and GetFirmwareVersion both return null for a null response, and
 * the version is never taken from the asset.
 */
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement.Base;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement
{
    public class MeasurementsMapperSalt : MeasurementsMapperBase<SALTMeasurementsResponse, SALTMeasurementEntry>
    {
        /// <summary>
        /// Public output keys; their string values are the emitted field names.
        /// </summary>
        public static class TrendKeys
        {
            public const string TxPowerLevel = "TxPowerLevel";
            public const string FillLevel = "FillLevel";
            public const string RunTime = "RunTime";
            public const string DeviceStatus = "DeviceStatus";
            public const string Temperature = "Temperature";
            public const string BlockageMonitor = "BlockageMonitor";
        }

        public MeasurementsMapperSalt(IAppParameters appParameters) : base(appParameters)
        {
        }

        protected override IEnumerable<SALTMeasurementEntry> GetMeasurementPoints(SALTMeasurementsResponse measurementData)
        {
            // Returns null rather than an empty sequence when the response itself is null.
            return measurementData?.MeasurementEntries;
        }

        protected override IList<MeasurementDataField> MapMeasurementPoint(SALTMeasurementEntry measurementPoint, string firmwareVersion)
        {
            // When both parts are present, the dispense log is ignored here, which matches the
            // timestamp choice below.
            if (measurementPoint.TrendCurrent != null)
            {
                var trend = measurementPoint.TrendCurrent;
                // A CartridgeSize of 0 keeps the fill level value but marks it OutOfRange in both
                // quality index and reason; any other size leaves it unmarked.
                return new List<MeasurementDataField>
                {
                    MeasurementDataField.Build(TrendKeys.TxPowerLevel, trend.TxPowerLevel),
                    trend.CartridgeSize == 0
                        ? MeasurementDataField.Build(TrendKeys.FillLevel, trend.FillLevel, QualityIndex.OutOfRange, QualityReason.OutOfRange)
                        : MeasurementDataField.Build(TrendKeys.FillLevel, trend.FillLevel),
                    MeasurementDataField.Build(TrendKeys.RunTime, trend.RunTime),
                    MeasurementDataField.Build(TrendKeys.DeviceStatus, trend.DeviceStatus)
                };
            }
            else
            {
                // An entry with neither a trend nor a dispense log yields null instead of an empty
                // list.
                if (measurementPoint.DispenseLogEntry == null)
                {
                    return null;
                }

                var trend = new List<MeasurementDataField>();

                trend.Add(MeasurementDataField.Build(TrendKeys.Temperature, measurementPoint.DispenseLogEntry.Temperature));
                trend.Add(MeasurementDataField.Build(TrendKeys.BlockageMonitor, measurementPoint.DispenseLogEntry.BlockageMonitor));

                return trend;
            }
        }

        protected override long GetMeasurementPointTimestampSeconds(SALTMeasurementEntry measurementPoint)
        {
            // Timestamp selection follows the mapping above: the trend timestamp wins whenever
            // both parts are present.
            if (measurementPoint.DispenseLogEntry != null && measurementPoint.TrendCurrent == null)
            {
                return measurementPoint.DispenseLogEntry.Timestamp;
            }
            else
            {
                // A trend timestamp of 0 or below is replaced with the current UTC time in epoch
                // seconds, so such points are stamped at mapping time and two runs over the same
                // data give different times.
                return measurementPoint.TrendCurrent.Timestamp > 0 ? measurementPoint.TrendCurrent.Timestamp : DateUtils.GetUtcEpochSecondsFrom(System.DateTime.UtcNow);
            }
        }

        /// <summary>
        /// There is no fallback to the asset's version: a null response or a missing version gives
        /// null. MapMeasurementPoint in this class does not read the version.
        /// </summary>
        protected override string GetFirmwareVersion(AssetSensorResponse asset, SALTMeasurementsResponse measurementData)
            => measurementData?.FirmwareVersion;
    }
}
