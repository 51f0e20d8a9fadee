/*
 * Marker interface for the sensor scan page, adding nothing to IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface ISensorScanPage : IPage
    {
    }
}
