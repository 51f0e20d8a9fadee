/*
 * Maps an ambient sensor response onto the shared measurement base by treating the whole response
 * as one measurement point with two fields, temperature and humidity. The overrides supply
 * MeasurementsMapperBase with the point list, each point's timestamp, its fields and the firmware
 * version.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement.Base;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement
{
    public class MeasurementsMapperAmbient : MeasurementsMapperBase<AmbientMeasurementsResponse, AmbientMeasurementsResponse>
    {
        /// <summary>
        /// Output field names under which the two ambient values are emitted.
        /// </summary>
        internal static class TrendKeys
        {
            internal const string AmbientTemperature = "AmbientTemperature";
            internal const string AmbientHumidity = "AmbientHumidity";
        }

        public MeasurementsMapperAmbient(IAppParameters appParameters) : base(appParameters)
        {
        }

        protected override IList<MeasurementDataField> MapMeasurementPoint(AmbientMeasurementsResponse measurements, string firmwareVersion)
        {
            return new List<MeasurementDataField>
            {
                MeasurementDataField.Build(TrendKeys.AmbientTemperature, measurements.Temperature),
                MeasurementDataField.Build(TrendKeys.AmbientHumidity, measurements.Humidity)
            };
        }

        protected override IEnumerable<AmbientMeasurementsResponse> GetMeasurementPoints(AmbientMeasurementsResponse measurements)
        {
            // A null response yields null rather than an empty sequence; otherwise the response
            // itself is wrapped as the single point, so the field and timestamp hooks receive this
            // same object.
            return measurements == null ? null : new[] { measurements };
        }

        protected override Int64 GetMeasurementPointTimestampSeconds(AmbientMeasurementsResponse measurements)
        {
            // Expects a non-null response; its Timestamp is turned into the Int64 seconds value by
            // the GetUtcEpochSecondsFrom extension.
            return measurements.Timestamp.GetUtcEpochSecondsFrom();
        }

        protected override string GetFirmwareVersion(AssetSensorResponse asset, AmbientMeasurementsResponse measurements)
        {
            // The literal version string is used both when asset is null and when its
            // FirmwareVersion is null.
            return asset?.FirmwareVersion ?? "1.2.99";
        }
    }
}
