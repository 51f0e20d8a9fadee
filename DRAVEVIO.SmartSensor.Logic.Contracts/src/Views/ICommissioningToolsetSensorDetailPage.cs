/*
 * Marker interface for the toolset sensor detail page; nothing beyond IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface ICommissioningToolsetSensorDetailPage : IPage
    {
    }
}
