/*
 * Turns CoMo flow event identifiers into localized status texts for the base translator. Some
 * events use a payload whose type depends on the identifier, and unknown identifiers give null.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Utils
{
    internal class EventTranslatorCoMo : EventTranslatorBase
    {
        public EventTranslatorCoMo(ILocalization localization) : base(localization)
        {
        }

        protected override string GetString(FlowEventType eventType, object payload)
        {
            switch (eventType.Identifier)
            {
                case "ReadingBattery":
                    return Localization.GetString("SmartSensorEvent_ReadingBattery");

                case "ReadingNameplate":
                    return Localization.GetString("SmartSensorEvent_ReadingNameplate");

                case "ReadingSelfTest":
                    return Localization.GetString("SmartSensorEvent_SelfTest");

                case "ReadingTrend":
                    // With no arguments, the localized text passes through unchanged only when it
                    // holds no format items.
                    return string.Format(Localization.GetString("CommonSensorEvent_ReadingMeasurement"));

                case "ReadingTrendStart":
                    // The payload must be a boxed int, which fills the first placeholder; any
                    // other type throws on the cast.
                    return string.Format(Localization.GetString("SmartSensorEvent_ReadingMeasurementStart"), (int)payload);

                case "ChangeOperatingMode":
                    return string.Format(Localization.GetString("CoMoEvent_ChangeOperatingMode"));

                case "ActivateBootloaderMode":
                    return string.Format(Localization.GetString("CoMoEvent_ActivateBootloaderMode"));

                case "ReadingTrendProgress":
                    // The payload must be a CoMoTrendProgress; Current fills the first placeholder
                    // and Total the second.
                    var p = (CoMoTrendProgress)payload;
                return string.Format(Localization.GetString("SmartSensorEvent_ReadingMeasurementValue"), p.Current, p.Total);

                case "ReadingTrendOnDemand":
                    return string.Format(Localization.GetString("SmartSensorEvent_ReadingTrendOnDemand"));
                default:
                    // Null marks an identifier this translator does not handle.
                    return null;
            }
        }
    }
}
