/*
 * Opens a URI given as a string and returns a bool result.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface IBrowserService
    {
        bool OpenUri(string uri);
    }
}
