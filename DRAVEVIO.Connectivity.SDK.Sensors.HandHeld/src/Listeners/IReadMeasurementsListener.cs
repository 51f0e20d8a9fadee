using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners
{
    /// <summary>
    /// The events of a guided measurement, in the order the device sends them.
    /// </summary>
    public interface IReadMeasurementsListener : IHandHeldProcessorListener
    {
        void OnStateRead(HandHeldSensorState state);

        void OnTemperatureRead(ObjectTemperature temperature);

        void OnBatteryPercentageRead(byte batteryPercentage);

        void OnReadMeasurementSuccess(HandHeldMeasurement measurement);
    }
}
