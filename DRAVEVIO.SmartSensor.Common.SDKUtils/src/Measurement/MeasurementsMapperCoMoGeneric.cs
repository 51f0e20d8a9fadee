/*
 * Maps a generic CoMo response, which carries a list of trend records, into measurement points:
 * each trend becomes one point with thirteen skin-temperature and per-axis fields plus two overall
 * KPIs derived from axis data. GetMeasurementPoints exposes the trend list, and the timestamp and
 * field overrides then work on one trend at a time. The firmware version is taken from the
 * response before the asset. The private KPI builders reduce an AxisData triple to its largest
 * component.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement.Base;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement
{
    public class MeasurementsMapperCoMoGeneric : MeasurementsMapperBase<CoMoGenericMeasurementsResponse, CoMoGenericTrendData>
    {
        /// <summary>
        /// Output field names; the direct fields and the two derived KPIs all take their keys from
        /// here.
        /// </summary>
        internal static class TrendKeys
        {
            internal const string SkinTemperatureType = "SkinTemperature";
            internal const string OverallVibrationType = "GM_OverallVibration";
            internal const string AccXType = "GM_Acc_x";
            internal const string AccYType = "GM_Acc_y";
            internal const string AccZType = "GM_Acc_z";
            internal const string KurtosisXType = "Kurtosis_X_GM";
            internal const string KurtosisYType = "Kurtosis_Y_GM";
            internal const string KurtosisZType = "Kurtosis_Z_GM";
            internal const string VelocityXType = "VelocityRMS_X_GM";
            internal const string VelocityYType = "VelocityRMS_Y_GM";
            internal const string VelocityZType = "VelocityRMS_Z_GM";
            internal const string PeakToPeakXType = "PeakToPeak_X_GM";
            internal const string PeakToPeakYType = "PeakToPeak_Y_GM";
            internal const string PeakToPeakZType = "PeakToPeak_Z_GM";
            internal const string OverallAccelerationType = "OverallAccelerationRMS";
        }

        public MeasurementsMapperCoMoGeneric(IAppParameters appParameters) : base(appParameters)
        {
        }

        protected override IList<MeasurementDataField> MapMeasurementPoint(CoMoGenericTrendData trend, string firmwareVersion)
        {
            // After the skin temperature field, each AxisData source contributes its X, Y and Z
            // components in that order, one field per component.
            var mappedTrend = new List<MeasurementDataField>
            {
                MeasurementDataField.Build(TrendKeys.SkinTemperatureType, trend.SkinTemperature),
                MeasurementDataField.Build(TrendKeys.AccXType, trend.VelocityRmsNB.X),
                MeasurementDataField.Build(TrendKeys.AccYType, trend.VelocityRmsNB.Y),
                MeasurementDataField.Build(TrendKeys.AccZType, trend.VelocityRmsNB.Z),
                MeasurementDataField.Build(TrendKeys.KurtosisXType, trend.KurtosisNB.X),
                MeasurementDataField.Build(TrendKeys.KurtosisYType, trend.KurtosisNB.Y),
                MeasurementDataField.Build(TrendKeys.KurtosisZType, trend.KurtosisNB.Z),
                MeasurementDataField.Build(TrendKeys.VelocityXType, trend.AccRmsNB.X),
                MeasurementDataField.Build(TrendKeys.VelocityYType, trend.AccRmsNB.Y),
                MeasurementDataField.Build(TrendKeys.VelocityZType, trend.AccRmsNB.Z),
                MeasurementDataField.Build(TrendKeys.PeakToPeakXType, trend.P2PNB.X),
                MeasurementDataField.Build(TrendKeys.PeakToPeakYType, trend.P2PNB.Y),
                MeasurementDataField.Build(TrendKeys.PeakToPeakZType, trend.P2PNB.Z)
            };

            // The derived KPIs are appended after the thirteen direct fields, so every mapped
            // trend has fifteen fields ending with overall vibration and then overall
            // acceleration.
            mappedTrend.Add(BuildOverallVibrationKPI(trend.VelocityRmsNB));
            mappedTrend.Add(BuildOverallAccelerationKPI(trend.AccRmsNB));

            return mappedTrend;
        }

        protected override IEnumerable<CoMoGenericTrendData> GetMeasurementPoints(CoMoGenericMeasurementsResponse measurements)
        {
            // A null response gives null; otherwise the Trends collection is returned as it is,
            // one point per trend.
            return measurements?.Trends;
        }

        protected override long GetMeasurementPointTimestampSeconds(CoMoGenericTrendData trend)
        {
            // DateTime is passed through with no conversion, unlike the ambient mapper, which
            // converts its Timestamp, so it must already hold the seconds value this hook returns.
            return trend.DateTime;
        }

        protected override string GetFirmwareVersion(AssetSensorResponse asset, CoMoGenericMeasurementsResponse measurements)
        {
            // The response's own firmware version wins; the asset is read only when that is null,
            // and it is not null-checked there, so a null asset together with a null response
            // version throws.
            return measurements.FirmwareVersion ?? asset.FirmwareVersion;
        }

        private MeasurementDataField BuildOverallVibrationKPI(AxisData vibrationKPI)
        {
            // Overall vibration is the largest of the three VelocityRmsNB components, e.g. X 1.2,
            // Y 3.4, Z 0.5 gives 3.4.
            var vibrationKPIValue = Math.Max(vibrationKPI.X, Math.Max(vibrationKPI.Y, vibrationKPI.Z));
            return MeasurementDataField.Build(TrendKeys.OverallVibrationType, vibrationKPIValue);
        }

        private MeasurementDataField BuildOverallAccelerationKPI(AxisData accelerationKPI)
        {
            // The same largest-component reduction, applied to the AccRmsNB axis data.
            var accelerationKPIValue = Math.Max(accelerationKPI.X, Math.Max(accelerationKPI.Y, accelerationKPI.Z));
            return MeasurementDataField.Build(TrendKeys.OverallAccelerationType, accelerationKPIValue);
        }
    }
}
