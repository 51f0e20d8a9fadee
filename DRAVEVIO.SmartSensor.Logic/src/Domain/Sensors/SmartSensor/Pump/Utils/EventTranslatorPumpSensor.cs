/*
 * Turns pump sensor flow events into localized status text, chosen by the event identifier and
 * sometimes formatted with the event payload. Identifiers not listed yield null.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Pump.Utils
{
    internal class EventTranslatorPumpSensor : EventTranslatorBase
    {
        public EventTranslatorPumpSensor(ILocalization localization) : base(localization)
        {
        }

        protected override string GetString(FlowEventType eventType, object payload)
        {
            switch (eventType.Identifier)
            {
                // Both authentication identifiers map to the same booting text.
                case "Authenticating":
                case "ss_raw_data_authenticating":
                    return Localization.GetString("SmartSensorEvent_Booting");
                case "ReadingBattery":
                    return Localization.GetString("SmartSensorEvent_ReadingBattery");
                case "ReadingNameplate":
                    return Localization.GetString("SmartSensorEvent_ReadingNameplate");
                case "SelfTest":
                    return Localization.GetString("SmartSensorEvent_SelfTest");
                case "ReadingCumulative":
                    return Localization.GetString("SmartSensorEvent_ReadingCumulative");
                case "ReadingTrend":
                    // The payload is inserted as argument {0} of the localized template.
                    return string.Format(Localization.GetString("SmartSensorEvent_ReadingMeasurementStart"), payload);
                case "ReadingTrendProgress":
                    // The payload must be a PumpSensorTrendProgress, or the cast throws
                    // InvalidCastException.
                    var progress = (PumpSensorTrendProgress)payload;
                    // Current is shifted by one for display. For example, Current 0 and Total 10
                    // produce the values 1 and 10.
                    return string.Format(Localization.GetString("SmartSensorEvent_ReadingMeasurementValue"), progress.Current + 1, progress.Total);
                case "ss_raw_data_read":
                    return Localization.GetString("SmartSensorEvent_ReadingRawData");
                case "ReadingTrendOnDemand":
                    return Localization.GetString("SmartSensorEvent_ReadingTrendOnDemand");
            }

            return null;
        }
    }
}
