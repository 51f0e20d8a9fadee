/*
 * Defines the flow events that a pump measurement read reports to listeners while it runs. Each
 * event is built once from a string ID and, where it carries data, from its payload type.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models
{
    /// <summary>
    /// The steps of reading a pump sensor's measurements, as flow events.
    /// </summary>
    public static class PumpSensorReadMeasurementEvents
    {
        internal static readonly FlowEventType ReadingBatteryEvent = new FlowEventType(IDs.ReadingBattery);
        internal static readonly FlowEventType ReadingNameplateEvent = new FlowEventType(IDs.ReadingNameplate);
        internal static readonly FlowEventType SelfTestEvent = new FlowEventType(IDs.SelfTest);
        /// <summary>
        /// The second argument is the payload type. ReadingTrend carries an int count,
        /// ReadingTrendProgress carries a PumpSensorTrendProgress, and the other events carry
        /// nothing.
        /// </summary>
        internal static readonly FlowEventType ReadingTrendEvent = new FlowEventType(IDs.ReadingTrend, typeof(int));
        internal static readonly FlowEventType ReadingTrendProgressEvent = new FlowEventType(IDs.ReadingTrendProgress, typeof(PumpSensorTrendProgress));
        internal static readonly FlowEventType ReadingTrendOnDemandEvent = new FlowEventType(IDs.ReadingTrendOnDemand);

        /// <summary>
        /// These string IDs are public while the events themselves are internal, so callers can
        /// match events by ID.
        /// </summary>
        public static class IDs
        {
            public const string ReadingBattery = "ReadingBattery";
            public const string ReadingNameplate = "ReadingNameplate";
            public const string SelfTest = "SelfTest";

            /// <summary>
            /// Carries the number of records to read.
            /// </summary>
            public const string ReadingTrend = "ReadingTrend";
            public const string ReadingTrendProgress = "ReadingTrendProgress";
            public const string ReadingTrendOnDemand = "ReadingTrendOnDemand";
        }
    }
}
