/*
 * Converts pump sensor nameplates to and from the shared NameplateData model, reading and writing
 * each field under a fixed property key. The two Map methods must use the same keys, and both pass
 * the same enum dictionaries so that enum values and their text match in each direction. The
 * reverse mapping stores the original nameplate in SensorData. The forward mapping starts from
 * that object, so members not covered by a key are kept.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate.Base;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate
{
    public class NameplateMapperPumpSensor : INameplateMapper<PumpSensorNameplate>
    {
        public PumpSensorNameplate Map(NameplateData nameplateData)
        {
            // Every field listed below is overwritten from the nameplate, and only members outside
            // this list keep the reused object's values.
            var sensorNameplate = nameplateData.SensorData as PumpSensorNameplate ?? new PumpSensorNameplate();
            sensorNameplate.Voltage = NameplateMapperHelpers.GetFloatValue("Pump_Voltage", nameplateData);
            sensorNameplate.Current = NameplateMapperHelpers.GetFloatValue("Pump_Current", nameplateData);
            sensorNameplate.Speed = NameplateMapperHelpers.GetFloatValue("Pump_RotationSpeed", nameplateData);
            sensorNameplate.Power = NameplateMapperHelpers.GetFloatValue("Pump_Power", nameplateData);
            sensorNameplate.Frequency = NameplateMapperHelpers.GetFloatValue("Pump_Frequency", nameplateData);
            // _pumpTypeMap is the same dictionary the reverse Map passes to CreateProperty, so
            // both directions share one pairing, for example PumpType.VortexImpeller with "Vortex
            // impeller".
            sensorNameplate.Type = NameplateMapperHelpers.GetEnumValue<PumpType>("PumpType", nameplateData, _pumpTypeMap);
            sensorNameplate.Model = NameplateMapperHelpers.GetStringValue("PumpModel", nameplateData);
            sensorNameplate.NumberOfBlades = NameplateMapperHelpers.GetByteValue("Pump_NoOfBlades", nameplateData);
            sensorNameplate.RatedFlow = NameplateMapperHelpers.GetFloatValue("Pump_RatedFlowQ", nameplateData);
            sensorNameplate.MaximumPressure = NameplateMapperHelpers.GetFloatValue("Pump_MaxPressure", nameplateData);
            sensorNameplate.MaximumFluidTempreture = NameplateMapperHelpers.GetFloatValue("Pump_MaxFluidTemperature", nameplateData);
            sensorNameplate.HeadPressure = NameplateMapperHelpers.GetFloatValue("Pump_HeadPressureH", nameplateData);
            sensorNameplate.MotorType = NameplateMapperHelpers.GetEnumValue<SpeedControlType>("Pump_SpeedControl", nameplateData, _speedControlMap);

            return sensorNameplate;
        }

        /// <summary>
        /// A null nameplate gives null rather than an empty NameplateData.
        /// </summary>
        public NameplateData Map(PumpSensorNameplate pumpNameplate)
        {
            if (pumpNameplate == null)
            {
                return null;
            }

            // The casts choose the CreateProperty overload for each value: double? for the
            // measured quantities and long? for the blade count.
            var data = new NameplateData()
            {
                NameplateMapperHelpers.CreateProperty("Pump_Voltage", (double?)pumpNameplate.Voltage),
                NameplateMapperHelpers.CreateProperty("Pump_Current", (double?)pumpNameplate.Current),
                NameplateMapperHelpers.CreateProperty("Pump_RotationSpeed", (double?)pumpNameplate.Speed),
                NameplateMapperHelpers.CreateProperty("Pump_Power", (double?)pumpNameplate.Power),
                NameplateMapperHelpers.CreateProperty("Pump_Frequency", (double?)pumpNameplate.Frequency),
                NameplateMapperHelpers.CreateProperty("PumpType", pumpNameplate.Type, _pumpTypeMap),
                NameplateMapperHelpers.CreateProperty("PumpModel", pumpNameplate.Model),
                NameplateMapperHelpers.CreateProperty("Pump_NoOfBlades", (long?)pumpNameplate.NumberOfBlades),
                NameplateMapperHelpers.CreateProperty("Pump_RatedFlowQ", (double?)pumpNameplate.RatedFlow),
                NameplateMapperHelpers.CreateProperty("Pump_MaxPressure", (double?)pumpNameplate.MaximumPressure),
                NameplateMapperHelpers.CreateProperty("Pump_MaxFluidTemperature", (double?)pumpNameplate.MaximumFluidTempreture),
                NameplateMapperHelpers.CreateProperty("Pump_HeadPressureH", (double?)pumpNameplate.HeadPressure),
                NameplateMapperHelpers.CreateProperty("Pump_SpeedControl", pumpNameplate.MotorType, _speedControlMap),
            };

            // Storing the source object lets a later forward Map reuse it instead of creating a
            // new nameplate.
            data.SensorData = pumpNameplate;
            return data;
        }


        /// <summary>
        /// Only two pump types have text here, and both Map methods use this one dictionary.
        /// </summary>
        private static readonly Dictionary<PumpType, string> _pumpTypeMap = new Dictionary<PumpType, string>
        {
            { PumpType.ChanelImpeller, "Channel impeller" },
            { PumpType.VortexImpeller, "Vortex impeller" },
        };

        /// <summary>
        /// Both Map methods use this dictionary for the "Pump_SpeedControl" key, which the
        /// nameplate stores in MotorType.
        /// </summary>
        private static readonly Dictionary<SpeedControlType, string> _speedControlMap = new Dictionary<SpeedControlType, string>
        {
            { SpeedControlType.Fixed, "Fixed" },
            { SpeedControlType.Variable, "Variable" },
        };
    }
}
