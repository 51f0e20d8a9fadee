/*
 * Converts a CoMo pump nameplate to and from the app's key-value NameplateData. The forward map
 * lists ten properties under fixed keys and keeps the original object in SensorData; the reverse
 * map reads the same keys back into that object, so fields outside the list survive a round trip.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate.Base;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate
{
    /// <summary>
    /// CoMo pump nameplates under the same "Pump_" keys as the pump sensor's.
    /// </summary>
    public class NameplateMapperCoMoPump : INameplateMapper<CoMoPumpNameplate>
    {
        public NameplateData Map(CoMoPumpNameplate pumpNameplate)
        {
            if (pumpNameplate == null)
            {
                return null;
            }

            // The nullable casts decide which CreateProperty overload stores each value; the blade
            // count is stored as a whole number.
            var data = new NameplateData()
            {
                NameplateMapperHelpers.CreateProperty("Pump_Voltage", (double?)pumpNameplate.Voltage),
                NameplateMapperHelpers.CreateProperty("Pump_Current", (double?)pumpNameplate.Current),
                NameplateMapperHelpers.CreateProperty("Pump_RotationSpeed", (double?)pumpNameplate.Speed),
                NameplateMapperHelpers.CreateProperty("Pump_Power", (double?)pumpNameplate.Power),
                NameplateMapperHelpers.CreateProperty("Pump_Frequency", (double?)pumpNameplate.Frequency),
                NameplateMapperHelpers.CreateProperty("PumpModel", pumpNameplate.Model),
                NameplateMapperHelpers.CreateProperty("Pump_NoOfBlades", (long?)pumpNameplate.NumberOfBlades),
                NameplateMapperHelpers.CreateProperty("Pump_RatedFlowQ", (double?)pumpNameplate.RatedFlow),
                NameplateMapperHelpers.CreateProperty("Pump_MaxPressure", (double?)pumpNameplate.MaximumPressure),
                NameplateMapperHelpers.CreateProperty("Pump_HeadPressureH", (double?)pumpNameplate.HeadPressure),
            };
            // Keeping the source object here is what lets the reverse map update it instead of
            // starting from defaults.
            data.SensorData = pumpNameplate;
            return data;
        }

        /// <summary>
        /// nameplateData must not be null, as its SensorData is read first.
        /// </summary>
        public CoMoPumpNameplate Map(NameplateData nameplateData)
        {
            // If SensorData holds another type or nothing, a new nameplate is filled, and only the
            // ten keyed fields get values.
            var sensorNameplate = nameplateData.SensorData as CoMoPumpNameplate ?? new CoMoPumpNameplate();
            // Each key here must match its counterpart in the forward map exactly, or that field
            // won't round-trip.
            sensorNameplate.Voltage = NameplateMapperHelpers.GetFloatValue("Pump_Voltage", nameplateData);
            sensorNameplate.Current = NameplateMapperHelpers.GetFloatValue("Pump_Current", nameplateData);
            sensorNameplate.Speed = NameplateMapperHelpers.GetFloatValue("Pump_RotationSpeed", nameplateData);
            sensorNameplate.Power = NameplateMapperHelpers.GetFloatValue("Pump_Power", nameplateData);
            sensorNameplate.Frequency = NameplateMapperHelpers.GetFloatValue("Pump_Frequency", nameplateData);
            sensorNameplate.Model = NameplateMapperHelpers.GetStringValue("PumpModel", nameplateData);
            // The blade count is written as a long but read back as a byte value, so it must stay
            // within 0 to 255 to round-trip.
            sensorNameplate.NumberOfBlades = NameplateMapperHelpers.GetByteValue("Pump_NoOfBlades", nameplateData);
            sensorNameplate.RatedFlow = NameplateMapperHelpers.GetFloatValue("Pump_RatedFlowQ", nameplateData);
            sensorNameplate.MaximumPressure = NameplateMapperHelpers.GetFloatValue("Pump_MaxPressure", nameplateData);
            sensorNameplate.HeadPressure = NameplateMapperHelpers.GetFloatValue("Pump_HeadPressureH", nameplateData);
            return sensorNameplate;
        }
    }
}
