/*
 * Converts a hand-held device nameplate to and from the app's NameplateData using five motor
 * nameplate keys, keeping the original object in SensorData so the reverse map updates it in
 * place.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate.Base;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate
{
    /// <summary>
    /// The hand-held device measures motors, so its nameplate uses the motor nameplate keys.
    /// </summary>
    public class NameplateMapperHandHeld : INameplateMapper<HandHeldNameplate>
    {
        public NameplateData Map(HandHeldNameplate sensorNameplate)
        {
            if (sensorNameplate == null)
            {
                return null;
            }

            // Only these five values are exposed for editing; the nameplate's other fields reach
            // the reverse map through SensorData.
            var data = new NameplateData()
            {
                NameplateMapperHelpers.CreateProperty("Nameplate_Voltage", (double?)sensorNameplate.Voltage),
                NameplateMapperHelpers.CreateProperty("Nameplate_Current", (double?)sensorNameplate.Current),
                NameplateMapperHelpers.CreateProperty("Nameplate_Speed", (double?)sensorNameplate.Speed),
                NameplateMapperHelpers.CreateProperty("Nameplate_Power", (double?)sensorNameplate.Power),
                NameplateMapperHelpers.CreateProperty("Nameplate_LineFrequency", (double?)sensorNameplate.LineFrequency),
            };
            data.SensorData = sensorNameplate;
            return data;
        }

        /// <summary>
        /// nameplateData must not be null, and each key must match the forward map's exactly for
        /// its value to round-trip.
        /// </summary>
        public HandHeldNameplate Map(NameplateData nameplateData)
        {
            // A fresh nameplate is used when SensorData holds nothing or another type, so only the
            // five keyed fields are set.
            var sensorNameplate = nameplateData.SensorData as HandHeldNameplate ?? new HandHeldNameplate();
            sensorNameplate.Voltage = NameplateMapperHelpers.GetFloatValue("Nameplate_Voltage", nameplateData);
            sensorNameplate.Current = NameplateMapperHelpers.GetFloatValue("Nameplate_Current", nameplateData);
            sensorNameplate.Speed = NameplateMapperHelpers.GetFloatValue("Nameplate_Speed", nameplateData);
            sensorNameplate.Power = NameplateMapperHelpers.GetFloatValue("Nameplate_Power", nameplateData);
            sensorNameplate.LineFrequency = NameplateMapperHelpers.GetFloatValue("Nameplate_LineFrequency", nameplateData);
            return sensorNameplate;
        }
    }
}
