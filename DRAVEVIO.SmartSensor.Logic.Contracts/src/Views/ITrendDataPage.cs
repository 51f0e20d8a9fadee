/*
 * Marker interface for the trend data page, adding nothing to IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface ITrendDataPage : IPage
    {
    }
}
