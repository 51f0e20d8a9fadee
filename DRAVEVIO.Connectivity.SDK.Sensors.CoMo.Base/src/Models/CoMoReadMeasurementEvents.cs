/*
 * Defines the flow event types for reading measurements: battery, nameplate, self-test, trend and
 * its start, progress and on-demand variants, and battery matrix configuration. Each internal
 * FlowEventType is built from its public string in IDs. The IDs are public while the event objects
 * are internal, so other assemblies can match these events only by string, and renaming an ID
 * changes what they compare against.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public static class CoMoReadMeasurementEvents
    {
        internal static readonly FlowEventType ReadingBatteryEvent =
            new FlowEventType(IDs.ReadingBattery);

        internal static readonly FlowEventType ReadingNameplateEvent =
            new FlowEventType(IDs.ReadingNameplate);

        internal static readonly FlowEventType ReadingSelfTestEvent =
            new FlowEventType(IDs.ReadingSelfTest);

        internal static readonly FlowEventType ReadingTrendEvent =
            new FlowEventType(IDs.ReadingTrend);

        /// <summary>
        /// Only this event and ReadingTrendProgressEvent are built with a type argument; here it is
        /// int.
        /// </summary>
        internal static readonly FlowEventType ReadingTrendStartEvent =
            new FlowEventType(IDs.ReadingTrendStart, typeof(int));

        /// <summary>
        /// Built with CoMoTrendProgress, whose Current and Total can be set only inside this
        /// assembly.
        /// </summary>
        internal static readonly FlowEventType ReadingTrendProgressEvent =
            new FlowEventType(IDs.ReadingTrendProgress, typeof(CoMoTrendProgress));

        internal static readonly FlowEventType ReadingTrendOnDemandEvent =
            new FlowEventType(IDs.ReadingTrendOnDemand);

        internal static readonly FlowEventType ReadingBatteryMatrixConfigurationEvent =
            new FlowEventType(IDs.ReadingBatteryMatrixConfiguration);


        public static class IDs
        {
            public const string ReadingBattery = "ReadingBattery";
            public const string ReadingNameplate = "ReadingNameplate";
            public const string ReadingSelfTest = "ReadingSelfTest";
            public const string ReadingTrend = "ReadingTrend";
            public const string ReadingTrendStart = "ReadingTrendStart";
            public const string ReadingTrendProgress = "ReadingTrendProgress";
            public const string ReadingTrendOnDemand = "ReadingTrendOnDemand";
            public const string ReadingBatteryMatrixConfiguration = "ReadingBatteryMatrixConfiguration";
        }
    }
}
