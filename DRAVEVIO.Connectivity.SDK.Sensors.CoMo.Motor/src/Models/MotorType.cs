/*
 * Motor kind stored as the first nameplate byte; it is byte-backed, so it casts directly to and
 * from that byte.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models
{
    public enum MotorType : byte
    {
        IM_Induction = 0,
        AM_Synchronous = 1
    }
}
