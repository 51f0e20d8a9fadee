/*
 * Turns Edwin SDK flow events into localized status text by matching the event identifier. Most
 * identifiers map to a fixed resource string. Historical-data reading inserts the payload as a
 * number, while End and any unknown identifier give null.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils
{
    public class EventTranslatorEdwin : EventTranslatorBase
    {
        public EventTranslatorEdwin(ILocalization localization) : base(localization)
        {
        }

        protected override string GetString(FlowEventType eventType, object payload)
        {
            // Matching is on the identifier string, so an identifier not listed here falls to the
            // default case and returns null.
            switch (eventType.Identifier)
            {
                case "FaultDetectionConfiguration":
                    return Localization.GetString("EdwinEvent_FaultDetection");
                case "ReadingTrend":
                    return string.Format(Localization.GetString("CommonSensorEvent_ReadingMeasurement"));
                case "Connecting":
                    return Localization.GetString("EdwinEvent_Connecting");
                case "WriteTime":
                    return Localization.GetString("EdwinEvent_WriteTime");
                case "ReadingNameplate":
                    return Localization.GetString("EdwinEvent_ReadingNameplate");
                case "WriteNameplate":
                    return Localization.GetString("EdwinEvent_WriteNameplate");
                case "ReadingHardwareRevision":
                    return Localization.GetString("EdwinEvent_ReadingHardwareRevision");
                case "ReadingManufacturerName":
                    return Localization.GetString("EdwinEvent_ReadingManufacturerName");
                case "ReadingHistoricalData":
                    // The payload must be a boxed int here; any other type makes the cast throw
                    // InvalidCastException.
                    return string.Format(Localization.GetString("EdwinEvent_ReadingHistoricalData"), (int)payload);
                case "End":
                    // End produces no text, the same as an unmatched identifier.
                    return null;
                default:
                    return null;
            }
        }
    }
}
