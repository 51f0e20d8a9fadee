/*
 * Starts vibration with an int timeout, and StopVibration returns a bool result.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface IVibrationService
    {
        void StartVibration(int timeout);

        bool StopVibration();
    }
}
