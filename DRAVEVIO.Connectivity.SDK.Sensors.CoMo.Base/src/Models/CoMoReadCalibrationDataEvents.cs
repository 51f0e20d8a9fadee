/*
 * Defines one flow event type for reading each calibration constant: battery voltage, CPU
 * temperature offset, MEMS accelerometer and piezo accelerometer. Each internal FlowEventType is
 * built from the matching public string in IDs. The event objects are internal but the IDs are
 * public, so other assemblies can refer to these events only by their strings. Renaming a constant
 * therefore changes the identifier that every consumer compares against.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public static class CoMoReadCalibrationDataEvents
    {
        internal static readonly FlowEventType ReadingBatteryVoltageConstant =
            new FlowEventType(IDs.ReadingBatteryVoltageConstant);

        internal static readonly FlowEventType ReadingCPUTemperatureOffset =
            new FlowEventType(IDs.ReadingCPUTemperatureOffset);

        internal static readonly FlowEventType ReadingMEMSAccelerometerConstant =
            new FlowEventType(IDs.ReadingMEMSAccelerometerConstant);

        internal static readonly FlowEventType ReadingPiezoAccelerometerConstant =
            new FlowEventType(IDs.ReadingPiezoAccelerometerConstant);


        public static class IDs
        {
            public const string ReadingBatteryVoltageConstant = "ReadingBatteryVoltageConstant";
            public const string ReadingCPUTemperatureOffset = "ReadingCPUTemperatureOffset";
            public const string ReadingMEMSAccelerometerConstant = "ReadingMEMSAccelerometerConstant";
            public const string ReadingPiezoAccelerometerConstant = "ReadingPiezoAccelerometerConstant";
        }
    }
}
