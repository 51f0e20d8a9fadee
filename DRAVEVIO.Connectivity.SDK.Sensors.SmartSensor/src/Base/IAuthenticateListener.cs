/*
 * Callback a listener implements to learn that an authenticate write succeeded.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base
{
    public interface IAuthenticateListener : ISmartSensorProcessorListener
    {
        void OnAuthenticateSuccess();
    }
}
