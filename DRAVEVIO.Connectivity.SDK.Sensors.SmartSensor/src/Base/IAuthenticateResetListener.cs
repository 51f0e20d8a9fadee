/*
 * Callback called once an authenticate reset write with the passkeys has succeeded.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base
{
    public interface IAuthenticateResetListener : ISmartSensorProcessorListener
    {
        void OnAuthenticateResetSuccess();
    }
}
