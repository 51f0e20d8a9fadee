/*
 * Accelerometer range settings; each value equals its range number, and Auto is 0.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum AccelerometerRange : int
    {
        Auto = 0,
        Two = 2,
        Four = 4,
        Eight = 8,
        SixTeen = 16
    }
}
