using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// A card or menu module of the asset dashboard; each dashboard gets its own set.
    /// </summary>
    public interface IAssetDashboardModule : IViewModelComponent
    {
    }
}
