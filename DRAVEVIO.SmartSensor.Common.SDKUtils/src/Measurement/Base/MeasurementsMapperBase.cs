using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement.Base
{
    /// <summary>
    /// Common mapper from smart sensor measurments to the Edge measurements.
    /// </summary>
    /// <typeparam name="TMeasurementData"> The Command measurements response type</typeparam>
    /// <typeparam name="TMeasurementPoint"> The Command trend type</typeparam>
    public abstract class MeasurementsMapperBase<TMeasurementData, TMeasurementPoint> : IMeasurementsMapper<TMeasurementData>
    {
        /// <summary>
        /// Source of the application version stamped on each measurement.
        /// </summary>
        private readonly IAppParameters _appParameters;

        protected MeasurementsMapperBase(IAppParameters appParameters)
        {
            _appParameters = appParameters;
        }
        
        /// <summary>
        /// Returns null rather than an empty record when there are no trends or no asset. Callers
        /// must handle null.
        /// </summary>
        public MeasurementData Map(AssetSensorResponse asset, TMeasurementData measurementData)
        {
            var measurementPoints = GetMeasurementPoints(measurementData);
            // The asset null check comes after GetMeasurementPoints, so the points are fetched
            // even when the asset is missing.
            if (measurementPoints == null || !measurementPoints.Any() || asset == null)
            {
                return null;
            }
            // Read once so MeasurementTakenOn and the record UID share the same whole-second
            // value.
            var currentTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

            return new MeasurementData
            {
                AssetID = asset.AssetID,
                AssetUniqueID = asset.UniqueID,
                MeasurementTakenOn = DateTimeOffset.FromUnixTimeSeconds(currentTime).UtcDateTime,
                UniqueID = UidUtils.GenerateUid(asset.UniqueID, currentTime),
                FirmwareVersion = GetFirmwareVersion(asset, measurementData),
                ApplicationVersion = _appParameters.GetAppVersion(),
                TrendData = BuildTrendData(asset, measurementData)
            };
        }

        /// <summary>
        /// Produces one trend record per measurement point, all mapped with a single resolved
        /// firmware version.
        /// </summary>
        private IList<MeasurementTrendData> BuildTrendData(AssetSensorResponse asset, TMeasurementData measurementData)
        {
            var measurementTrendData = new List<MeasurementTrendData>();
            var measurementPoints = GetMeasurementPoints(measurementData);
            // Resolved once per batch, so every point in the response is mapped under the same
            // version rules.
            var firmwareVersion = GetFirmwareVersion(asset, measurementData);

            foreach (var measurementPoint in measurementPoints)
            {
                // Point timestamps are in epoch seconds and drive both the trend UID and its
                // creation time.
                var measurementPointTimestamp = GetMeasurementPointTimestampSeconds(measurementPoint);

                measurementTrendData.Add(new MeasurementTrendData
                {
                    UniqueID = UidUtils.GenerateUid(asset.UniqueID, measurementPointTimestamp),
                    MeasurementCreatedOn = DateUtils.FromEpochSeconds(measurementPointTimestamp),
                    TrendValues = MapMeasurementPoint(measurementPoint, firmwareVersion)
                });
            }

            return measurementTrendData;
        }

        /// <summary>
        /// Maps the specific measurement point from the smart sensor measurement point
        /// </summary>
        /// <param name="measurementPoint"> The point</param>
        /// <param name="firmwareVersion"> The firmware Version </param>
        /// <returns> The list of datafields</returns>
        protected abstract IList<MeasurementDataField> MapMeasurementPoint(TMeasurementPoint measurementPoint, string firmwareVersion);

        /// <summary>
        /// Gets the measurement point from the sensor data.
        /// </summary>
        /// <param name="measurementData">The sensor data.</param>
        /// <returns>All measurement points</returns>
        protected abstract IEnumerable<TMeasurementPoint> GetMeasurementPoints(TMeasurementData measurementData);

        /// <summary>
        /// Gets the measurement point timestamp seconds.
        /// </summary>
        /// <param name="measurementPoint">The measurement point.</param>
        /// <returns>The timestamp in seconds</returns>
        protected abstract long GetMeasurementPointTimestampSeconds(TMeasurementPoint measurementPoint);

        /// <summary>
        /// Gets the firmware version.
        /// </summary>
        /// <param name="asset">Covers the firmware version not given in the measurements</param>
        /// <param name="measurementData">The sensor data</param>
        /// <returns>The firmware version</returns>
        protected abstract string GetFirmwareVersion(AssetSensorResponse asset, TMeasurementData measurementData);
    }
}
