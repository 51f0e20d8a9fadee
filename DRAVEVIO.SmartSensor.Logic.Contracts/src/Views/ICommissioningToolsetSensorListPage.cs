/*
 * Marker interface for the toolset sensor list page; nothing beyond IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface ICommissioningToolsetSensorListPage : IPage
    {
    }
}
