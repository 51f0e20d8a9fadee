/*
 * Kinds of failure that a SmartSensor operation can report to its error listeners.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    public enum SmartSensorErrorType
    {
        ResponseError,
        AuthenticationFailed,
        InvalidResponse,
        SequenceMismatch,
        InvalidParameter
    }
}
