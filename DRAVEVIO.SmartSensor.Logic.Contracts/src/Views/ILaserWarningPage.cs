/*
 * Marker interface for the laser warning page, adding nothing to IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface ILaserWarningPage : IPage
    {
    }
}
