/*
 * Marker interface for the set-asset-mounting page; nothing beyond IPage.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface ISetAssetMountingPage : IPage
    {
    }
}
