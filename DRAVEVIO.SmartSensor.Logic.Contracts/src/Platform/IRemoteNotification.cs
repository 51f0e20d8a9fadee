/*
 * Registers for remote notifications under a tag string, and unregisters without taking one.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface IRemoteNotification
    {
        void Register(string notificationTag);
        void Unregister();
    }
}
