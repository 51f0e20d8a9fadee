/*
 * Failure kinds the sensor processors raise on missing or refused answers.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models
{
    public enum EdwinErrorType
    {
        FirmwareCouldNotBeRead,
        NoResponse,
        AuthenticationFailed
    }
}
