/*
 * Motor kinds backed by a byte, so each value fits in one byte.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models
{
    public enum MotorType : byte
    {
        Synchronous = 0,
        Induction = 1
    }
}
