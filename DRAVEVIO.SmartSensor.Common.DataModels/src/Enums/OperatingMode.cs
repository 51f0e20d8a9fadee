/*
 * Operating modes; StandardMode is 0 and is therefore the default value.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum OperatingMode : int
    {
        StandardMode = 0,
        FlightMode = 1,
        ArmedMode = 2,
        DeepSleepMode = 3
    }
}
