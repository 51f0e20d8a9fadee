/*
 * A sub-module view model: base(true) skips the page logging and session checks. Its owner arrives
 * through SetViewModel, is stored in VM and triggers OnViewModelSet.
 */
namespace DRAVEVIO.SmartSensor.Logic.ViewModels.Base
{
    public abstract class ViewModelModuleBase<TViewModel> : PageBaseViewModel, IViewModelComponent<TViewModel>
        where TViewModel : class
    {
        public ViewModelModuleBase() : base(true)
        {
            
        }

        public TViewModel VM { get; private set; }

        protected virtual void OnViewModelSet()
        {
            
        }

        void IViewModelComponent.SetViewModel(object viewModel)
        {
            // VM is null when the owner is not a TViewModel.
            VM = viewModel as TViewModel;
            OnViewModelSet();
        }
    }
}
