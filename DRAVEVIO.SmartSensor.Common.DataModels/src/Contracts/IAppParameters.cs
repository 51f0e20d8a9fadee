/*
 * Contract with a single method that returns the application version as a string.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Contracts
{
    public interface IAppParameters
    {
        string GetAppVersion();
    }
}
