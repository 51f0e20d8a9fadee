/*
 * Marker interface for the set-asset-info page, adding nothing to IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface ISetAssetInfoPage : IPage
    {
    }
}
