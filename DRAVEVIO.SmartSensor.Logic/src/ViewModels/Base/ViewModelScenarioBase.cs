/*
 * A scenario that receives its owner view model through SetViewModel, stores it in VM and then
 * calls OnViewModelSet.
 */
namespace DRAVEVIO.SmartSensor.Logic.ViewModels.Base
{
    public abstract class ViewModelScenarioBase<TViewModel> : IViewModelComponent<TViewModel>
        where TViewModel : class
    {
        public TViewModel VM { get; private set; }

        protected virtual void OnViewModelSet() { }

        void IViewModelComponent.SetViewModel(object viewModel)
        {
            // VM is null when the owner is not a TViewModel.
            VM = viewModel as TViewModel;
            OnViewModelSet();
        }
    }
}
