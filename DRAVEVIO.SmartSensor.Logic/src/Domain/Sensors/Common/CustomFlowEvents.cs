/*
 * Defines shared flow event types for job steps that the SDK types do not cover. A job passes one
 * to ExecuteCommandAsync, which hands it to OnEvent before the command runs. The sensor type's
 * translator then turns it into status text.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common
{
    /// <summary>
    /// Flow events of the jobs' own steps; the event translators name them by identifier.
    /// </summary>
    public static class CustomFlowEvents
    {
        /// <summary>
        /// Each field is created once per process, so the same instance reaches every job. Changing
        /// an identifier string changes what the translators receive.
        /// </summary>
        public static readonly FlowEventType AuthenticatingEvent = new FlowEventType("Authenticating");
        public static readonly FlowEventType ReadingFirmwareEvent = new FlowEventType("ReadingFirmware");
        public static readonly FlowEventType WriteTimeEvent = new FlowEventType("WriteTime");
        public static readonly FlowEventType ChangeOperatingModeEvent = new FlowEventType("ChangeOperatingMode");
        public static readonly FlowEventType ActivateBootloaderMode = new FlowEventType("ActivateBootloaderMode");
        public static readonly FlowEventType ReadingNameplateEvent = new FlowEventType("ReadingNameplate");
        public static readonly FlowEventType WriteNameplateEvent = new FlowEventType("WriteNameplate");
        public static readonly FlowEventType ReadingConfig = new FlowEventType("ReadingConfig");
        public static readonly FlowEventType WriteConfig = new FlowEventType("WriteConfig");
        public static readonly FlowEventType ReadingRawDataEvent = new FlowEventType("ReadingRawData");
    }
}
