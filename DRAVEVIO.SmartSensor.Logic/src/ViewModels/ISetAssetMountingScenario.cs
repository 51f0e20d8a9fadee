/*
 * A view model component keyed by CommissioningScenario whose only own action is Complete.
 */
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public interface ISetAssetMountingScenario : IViewModelScenario<CommissioningScenario>, IViewModelComponent
    {
        void Complete();
    }
}
