/*
 * Battery charge levels from Empty 1 to Full 4; 0 is Unknown.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum BatteryLevel : int
    {
        Unknown = 0,
        Empty = 1,
        Low = 2,
        Medium = 3,
        Full = 4,
    }
}
