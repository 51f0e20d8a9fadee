/*
 * Marker interface for the asset dashboard page; no members beyond IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface IAssetDashboardPage : IPage
    {
    }
}
