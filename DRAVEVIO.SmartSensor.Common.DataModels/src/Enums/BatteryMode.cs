/*
 * Battery modes; Unknown is -1, so an unset value reads as Normal.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum BatteryMode : int
    {
        Unknown = -1,
        Normal = 0,
        Degraded1 = 1,
        Degraded2 = 2,
        BatteryDrained = 3,
    }
}
