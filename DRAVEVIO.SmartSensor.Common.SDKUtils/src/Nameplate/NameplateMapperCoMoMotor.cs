/*
 * Converts a CoMo motor nameplate to and from the generic NameplateData property list, using fixed
 * property names that both Map methods share. Only one of the three motor configurations is read
 * or written, chosen by GetSelectedMotorConfig. The forward map also derives rated slip from that
 * configuration's line frequency and speed. The forward map stores the source sensor object in
 * SensorData. The reverse map reuses that object when present and overwrites its fields in place,
 * so fields with no property, such as the unselected configurations, survive a round trip.
 */
namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate
{
    using System.Collections.Generic;
    using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
    using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Utils;
    using DRAVEVIO.SmartSensor.Common.DataModels.Models;
    using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate.Base;

    /// <summary>Provides mappers functionalities from and to ISmartSensor nameplate model. Conversions of variable types etc. is handled in this class.</summary>
    public class NameplateMapperCoMoMotor : INameplateMapper<CoMoMotorNameplate>
    {
        /// <summary>
        /// Translates between MotorType values and the strings stored under ShaftRotationType. The
        /// same table is passed to CreateProperty and to GetEnumValue, so both directions use the
        /// same pairs.
        /// </summary>
        private static readonly Dictionary<MotorType, string> _motorTypeMap = new Dictionary<MotorType, string>
        {
            { MotorType.AM_Synchronous, "Synchronous" },
            { MotorType.IM_Induction, "Induction" }
        };

        /// <summary>
        /// Maps from ISmartSensor motor nameplate model to <see cref="NameplateData"/>> model.
        /// </summary>
        /// <param name="sensorNameplate">The sensor nameplate.</param>
        /// <returns>An instance of <see cref="NameplateData"/> nameplate model.</returns>
        public NameplateData Map(CoMoMotorNameplate sensorNameplate)
        {
            if (sensorNameplate == null)
            {
                return null;
            }

            // When the selected configuration is null, every configuration-based property below is
            // created with a null value, and so is RatedSlip.
            var nameplate = GetSelectedMotorConfig(sensorNameplate);
            // Slip depends only on the configuration's line frequency and speed; voltage, current,
            // power factor and power play no part in it.
            var ratedSlip = nameplate != null ? SmartSensorMotorCalculator.CalculateSlipRPM(nameplate.LineFrequency, nameplate.Speed) : (int?)null;

            var nameplateData = new NameplateData
            {
                    NameplateMapperHelpers.CreateProperty("Nameplate_Voltage", nameplate?.Voltage),
                    NameplateMapperHelpers.CreateProperty("Nameplate_Current", nameplate?.Current),
                    NameplateMapperHelpers.CreateProperty("Nameplate_Speed", nameplate?.Speed),
                    NameplateMapperHelpers.CreateProperty("Nameplate_PowerFact", nameplate?.PowerFactor),
                    NameplateMapperHelpers.CreateProperty("Nameplate_Power", nameplate?.Power),
                    NameplateMapperHelpers.CreateProperty("Nameplate_LineFrequency", nameplate?.LineFrequency),
                    NameplateMapperHelpers.CreateProperty("ShaftRotationType", sensorNameplate.MotorType, _motorTypeMap),
                    NameplateMapperHelpers.CreateProperty("Nameplate_DSBearing", sensorNameplate.DsBearing),
                    NameplateMapperHelpers.CreateProperty("Nameplate_NDSBearing", sensorNameplate.NdsBearing),
                    NameplateMapperHelpers.CreateProperty("RatedSlip", ratedSlip),
            };
            // The reverse Map picks this object up again through SensorData and updates it instead
            // of starting from a blank nameplate.
            nameplateData.SensorData = sensorNameplate;
            return nameplateData;
        }

        /// <summary>
        /// Maps from <see cref="NameplateData"/> model to ISmartSensor motor nameplate model.
        /// </summary>
        /// <param name="nameplateData">The motor nameplate data</param>
        /// <returns>An instance of ISmartSensor <see cref="CoMoMotorNameplate"/> nameplate model.</returns>
        public CoMoMotorNameplate Map(NameplateData nameplateData)
        {
            // The as cast yields the same instance held in SensorData, so the fields set below
            // also change that stored object. A new nameplate is created only when SensorData is
            // null or of another type.
            var comoMotor = (nameplateData.SensorData as CoMoMotorNameplate) ?? new CoMoMotorNameplate();
            var motorConfig = GetSelectedMotorConfig(comoMotor);

            // The six rated values are written only into the selected configuration. If that
            // configuration is null they are dropped, while motor type and bearings below are
            // still set.
            if (motorConfig != null)
            {
                motorConfig.Voltage = NameplateMapperHelpers.GetFloatValue("Nameplate_Voltage", nameplateData);
                motorConfig.Current = NameplateMapperHelpers.GetFloatValue("Nameplate_Current", nameplateData);
                motorConfig.Speed = NameplateMapperHelpers.GetFloatValue("Nameplate_Speed", nameplateData);
                motorConfig.PowerFactor = NameplateMapperHelpers.GetFloatValue("Nameplate_PowerFact", nameplateData);
                motorConfig.Power = NameplateMapperHelpers.GetFloatValue("Nameplate_Power", nameplateData);
                motorConfig.LineFrequency = NameplateMapperHelpers.GetFloatValue("Nameplate_LineFrequency", nameplateData);
            }

            // Converts the stored string back through the same table the forward Map used.
            comoMotor.MotorType = NameplateMapperHelpers.GetEnumValue<MotorType>("ShaftRotationType", nameplateData, _motorTypeMap);
            comoMotor.DsBearing = NameplateMapperHelpers.GetStringValue("Nameplate_DSBearing", nameplateData);
            comoMotor.NdsBearing = NameplateMapperHelpers.GetStringValue("Nameplate_NDSBearing", nameplateData);

            return comoMotor;
        }

        /// <summary>
        /// Returns MotorConfig1, 2 or 3 for SelectedMotorConfig 1, 2 or 3. Any other value, such as
        /// 0 or 4, falls back to MotorConfig1, so a value of 4 reads and writes the same
        /// configuration as 1.
        /// </summary>
        private CoMoMotorConfiguration GetSelectedMotorConfig(CoMoMotorNameplate sensorNameplate)
        {
            var selectedMotorConfig = sensorNameplate.SelectedMotorConfig == 1
                                          ? sensorNameplate.MotorConfig1
                                          : sensorNameplate.SelectedMotorConfig == 2
                                              ? sensorNameplate.MotorConfig2
                                              : sensorNameplate.SelectedMotorConfig == 3
                                                  ? sensorNameplate.MotorConfig3
                                                  : sensorNameplate.MotorConfig1;

            return selectedMotorConfig;
        }
    }
}
