/*
 * Converts between the motor sensor's SmartSensorNameplate and the generic NameplateData
 * collection. Both directions go through GetSelectedMotorConfig, which picks one of three motor
 * configurations, so only the selected configuration's electrical values are exposed and written
 * back. The forward Map also derives the rated slip from line frequency and speed. It stores the
 * original model in SensorData, which the reverse Map reuses and updates in place.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Utils;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate.Base;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate
{
    public class NameplateMapperSmartSensor : INameplateMapper<SmartSensorNameplate>
    {
        public NameplateData Map(SmartSensorNameplate sensorNameplate)
        {
            if (sensorNameplate == null)
            {
                return null;
            }

            // With no selected config, each motor property below is created with a null value
            // instead of being left out.
            var motorConfig = GetSelectedMotorConfig(sensorNameplate);

            // Slip is computed from the selected configuration's line frequency and speed,
            // converted to double; it is null when there is no configuration.
            var ratedSlip = motorConfig != null
                ? SmartSensorMotorCalculator.CalculateSlipRPM((double)motorConfig.LineFrequency, (double)motorConfig.Speed)
                : (int?)null;

            // RatedSlip is derived: it is written here, but the reverse Map never reads it, so
            // editing it does not change the nameplate.
            var NameplateData = new NameplateData
            {
                    NameplateMapperHelpers.CreateProperty("Nameplate_Voltage",motorConfig?.Voltage),
                    NameplateMapperHelpers.CreateProperty("Nameplate_Current",motorConfig?.Current),
                    NameplateMapperHelpers.CreateProperty("Nameplate_Speed",motorConfig?.Speed),
                    NameplateMapperHelpers.CreateProperty("Nameplate_PowerFact",motorConfig?.PowerFactor),
                    NameplateMapperHelpers.CreateProperty("Nameplate_Power",motorConfig?.Power),
                    NameplateMapperHelpers.CreateProperty("Nameplate_LineFrequency",motorConfig?.LineFrequency),
                    NameplateMapperHelpers.CreateProperty("ShaftRotationType", sensorNameplate.MotorType, _motorTypeMap),
                    NameplateMapperHelpers.CreateProperty("Nameplate_DSBearing", sensorNameplate.DsBearing),
                    NameplateMapperHelpers.CreateProperty("Nameplate_NDSBearing", sensorNameplate.NdsBearing),
                    NameplateMapperHelpers.CreateProperty("RatedSlip", (long?)ratedSlip),
            };
            NameplateData.SensorData = sensorNameplate;

            return NameplateData;
        }

        public SmartSensorNameplate Map(NameplateData nameplateData)
        {
            // Requires a non-null nameplateData. When SensorData is not a SmartSensorNameplate, a
            // new instance is used, and the config chosen from it decides whether the motor values
            // below are kept.
            var sensorNameplate = (nameplateData.SensorData as SmartSensorNameplate) ?? new SmartSensorNameplate();
            var motorConfig = GetSelectedMotorConfig(sensorNameplate);
            // When the selected config is null, the six motor properties are ignored. Otherwise
            // the values go into the config object that the nameplate holds.
            if (motorConfig != null)
            {
                motorConfig.Voltage = NameplateMapperHelpers.GetFloatValue("Nameplate_Voltage", nameplateData);
                motorConfig.Current = NameplateMapperHelpers.GetFloatValue("Nameplate_Current", nameplateData);
                motorConfig.Speed = NameplateMapperHelpers.GetFloatValue("Nameplate_Speed", nameplateData);
                motorConfig.PowerFactor = NameplateMapperHelpers.GetFloatValue("Nameplate_PowerFact", nameplateData);
                motorConfig.Power = NameplateMapperHelpers.GetFloatValue("Nameplate_Power", nameplateData);
                motorConfig.LineFrequency = NameplateMapperHelpers.GetFloatValue("Nameplate_LineFrequency", nameplateData);
            }

            sensorNameplate.MotorType = NameplateMapperHelpers.GetEnumValue<MotorType>("ShaftRotationType", nameplateData, _motorTypeMap);
            sensorNameplate.DsBearing = NameplateMapperHelpers.GetStringValue("Nameplate_DSBearing", nameplateData);
            sensorNameplate.NdsBearing = NameplateMapperHelpers.GetStringValue("Nameplate_NDSBearing", nameplateData);

            return sensorNameplate;
        }

        /// <summary>
        /// Maps SelectedMotorConfig 1, 2 or 3 to the matching config. Any other value, such as 0 or
        /// 4, falls back to MotorConfig1. The result is still null if the chosen config property is
        /// null.
        /// </summary>
        private SmartSensorMotorConfig GetSelectedMotorConfig(SmartSensorNameplate nameplateData)
        {
            var selectedConfig = nameplateData.SelectedMotorConfig;

            var selectedMotorConfig = selectedConfig switch
            {
                1 => nameplateData.MotorConfig1,
                2 => nameplateData.MotorConfig2,
                3 => nameplateData.MotorConfig3,
                _ => nameplateData.MotorConfig1
            };

            return selectedMotorConfig;
        }

        /// <summary>
        /// Used in both directions for the ShaftRotationType key, so a changed label alters both
        /// what CreateProperty and what GetEnumValue receive.
        /// </summary>
        private static readonly Dictionary<MotorType, string> _motorTypeMap = new Dictionary<MotorType, string>()
        {
            { MotorType.Synchronous, "Synchronous" },
            { MotorType.Induction, "Induction" }
        };
    }
}
