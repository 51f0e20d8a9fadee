/*
 * Components receive their view model as a plain object through SetViewModel, and the generic form
 * also exposes it typed as VM.
 */
using System;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.Base
{
    public interface IViewModelComponent
    {
        void SetViewModel(Object viewModel);
    }

    public interface IViewModelComponent<TViewModel> : IViewModelComponent
    {
        TViewModel VM { get; }
    }
}
