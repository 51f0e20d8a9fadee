/*
 * Rotation direction; Clockwise is 0, so it is the default value.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum SpeedRotationDirection : int
    {
        Clockwise = 0,
        CounterClockwise = 1
    }
}
