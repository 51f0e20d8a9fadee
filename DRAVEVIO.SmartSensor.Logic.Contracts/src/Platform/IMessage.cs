/*
 * Shows a message as either a long or a short alert.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface IMessage
    {
        void LongAlert(string message);

        void ShortAlert(string message);
    }
}
