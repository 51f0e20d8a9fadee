/*
 * Defines one flow event type for writing each calibration constant: battery voltage, CPU
 * temperature offset, MEMS accelerometer and piezo accelerometer. Each internal FlowEventType is
 * built from the matching public string in IDs. These IDs mirror the ones for reading calibration
 * data, but each begins with Writing, so a read event and a write event for the same constant
 * never share an identifier.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public static class CoMoWriteCalibrationDataEvents
    {
        internal static readonly FlowEventType WritingBatteryVoltageConstant =
            new FlowEventType(IDs.WritingBatteryVoltageConstant);

        internal static readonly FlowEventType WritingCPUTemperatureOffset =
            new FlowEventType(IDs.WritingCPUTemperatureOffset);

        internal static readonly FlowEventType WritingMEMSAccelerometerConstant =
            new FlowEventType(IDs.WritingMEMSAccelerometerConstant);

        internal static readonly FlowEventType WritingPiezoAccelerometerConstant =
            new FlowEventType(IDs.WritingPiezoAccelerometerConstant);


        public static class IDs
        {
            public const string WritingBatteryVoltageConstant = "WritingBatteryVoltageConstant";
            public const string WritingCPUTemperatureOffset = "WritingCPUTemperatureOffset";
            public const string WritingMEMSAccelerometerConstant = "WritingMEMSAccelerometerConstant";
            public const string WritingPiezoAccelerometerConstant = "WritingPiezoAccelerometerConstant";
        }
    }
}
