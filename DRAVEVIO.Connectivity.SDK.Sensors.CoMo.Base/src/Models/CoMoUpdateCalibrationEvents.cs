/*
 * Flow event types for the read and write steps of a calibration update; both internal events are
 * built from the public ID strings in IDs.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    using DRAVEVIO.Connectivity.SDK.Core.Command;

    public static class CoMoUpdateCalibrationEvents
    {
        internal static readonly FlowEventType ReadingCalibrationData =
            new FlowEventType(IDs.ReadingCalibrationData);

        internal static readonly FlowEventType WritingCalibrationData =
            new FlowEventType(IDs.WritingCalibrationData);

        public static class IDs
        {
            public const string ReadingCalibrationData = "ReadingCalibrationData";
            public const string WritingCalibrationData = "WritingCalibrationData";
        }
    }
}
