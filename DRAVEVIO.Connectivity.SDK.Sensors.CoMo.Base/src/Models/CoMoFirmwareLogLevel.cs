/*
 * Firmware log levels numbered implicitly from 0 (Permanent) to 4 (Debug).
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public enum CoMoFirmwareLogLevel
    {
        Permanent,
        Error,
        Warning,
        Info,
        Debug
    }
}
