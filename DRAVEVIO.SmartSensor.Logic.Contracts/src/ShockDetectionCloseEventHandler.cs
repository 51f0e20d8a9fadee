/*
 * Declares a close handler that receives a ShockDetectionResult, either Continue (0) or Stop (1).
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    public delegate void ShockDetectionClosedEventHandler(ShockDetectionResult result);

    public enum ShockDetectionResult
    {
        Continue = 0,
        Stop = 1
    }
}
