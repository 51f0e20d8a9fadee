/*
 * Turns each trend of a generic machine measurement response into named fields. These are three
 * acceleration axes, skin temperature and an overall vibration value, plus three power-related
 * fields when the firmware is at least 1.2. The one-line overrides give the base mapper the trend
 * list, each trend's timestamp in seconds and the firmware version. The version comes from the
 * response when it is set, otherwise from the asset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement.Base;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement
{
    public class MeasurementsMapperGenericMachine : MeasurementsMapperBase<GenericMachineMeasurementsResponse, GenericMachineTrend>
    {
        public MeasurementsMapperGenericMachine(IAppParameters appParameters) : base(appParameters)
        {
        }

        protected override IList<MeasurementDataField> MapMeasurementPoint(GenericMachineTrend trend, string firmwareVersion)
        {
            // Overall vibration is the largest single axis value, not a combination of the three.
            // For example, X 0.4, Y 1.1 and Z 0.7 give 1.1.
            var maxOverallVibration = Math.Max(trend.AccelerationX, Math.Max(trend.AccelerationY, trend.AccelerationZ));

            var trendDataFields = new List<MeasurementDataField>
            {
                MeasurementDataField.Build("GM_Acc_x", trend.AccelerationX),
                MeasurementDataField.Build("GM_Acc_y", trend.AccelerationY),
                MeasurementDataField.Build("GM_Acc_z", trend.AccelerationZ),
                MeasurementDataField.Build("SkinTemperature", trend.SkinTemperature),
                MeasurementDataField.Build("GM_OverallVibration", maxOverallVibration)
            };

            // Both sides are converted with ToVersion before they are compared. Firmware below 1.2
            // yields only the five base fields, while 1.2 and above yields eight.
            if (firmwareVersion.ToVersion() >= "1.2".ToVersion())
            {
                trendDataFields.AddRange(new List<MeasurementDataField>
                {
                    MeasurementDataField.Build("BrownOutCounter_GenericMachinery", trend.BrownOutCounter),
                    MeasurementDataField.Build("FullStateVoltage_GenericMachinery", trend.FullStateVoltage),
                    MeasurementDataField.Build("ZeroStateVoltage_GenericMachinery", trend.ZeroStateVoltage),
                });
            }

            return trendDataFields;
        }

        protected override IEnumerable<GenericMachineTrend> GetMeasurementPoints(GenericMachineMeasurementsResponse measurements) => measurements.Trends;
        protected override long GetMeasurementPointTimestampSeconds(GenericMachineTrend trend) => trend.TimestampSeconds;
        protected override string GetFirmwareVersion(AssetSensorResponse asset, GenericMachineMeasurementsResponse measurements) => measurements.FirmwareVersion ?? asset.FirmwareVersion;

        /// <summary>
        /// These constants equal the literal keys built in MapMeasurementPoint, so a key changed in
        /// one place must also be changed in the other.
        /// </summary>
        internal static class TrendKeys
        {
            internal const string AccXType = "GM_Acc_x";
            internal const string AccYType = "GM_Acc_y";
            internal const string AccZType = "GM_Acc_z";
            internal const string OverallVibrationType = "GM_OverallVibration";
            internal const string SkinTemperatureType = "SkinTemperature";
            internal const string BrownOutCounterType = "BrownOutCounter_GenericMachinery";
            internal const string FullStateVoltageType = "FullStateVoltage_GenericMachinery";
            internal const string ZeroStateVoltageType = "ZeroStateVoltage_GenericMachinery";
        }
    }
}
