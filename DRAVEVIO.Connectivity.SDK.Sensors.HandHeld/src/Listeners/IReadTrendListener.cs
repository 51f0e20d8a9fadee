/*
 * Callback receiving one decoded HandHeldMeasurement per call to OnMeasurementRead.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners
{
    public interface IReadTrendListener : IHandHeldProcessorListener
    {
        void OnMeasurementRead(HandHeldMeasurement measurement);
    }
}
