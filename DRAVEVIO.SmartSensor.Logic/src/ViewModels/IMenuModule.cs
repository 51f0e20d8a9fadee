using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using System;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Component responsible for the actions triggerable from the menu in <see cref="AssetsDashboardPage"/>.
    /// Handles both generic menu actions and assets dashboard FilterActions.
    /// </summary>
    public interface IMenuModule : IAssetDashboardModule, IViewModelComponent
    {
        /// <summary>
        /// Try to invoke action sent as <paramref name="action"/>.
        /// Action is not expected to be passed if can't be invoked.
        /// </summary>
        /// <param name="action"></param>
        /// <returns>true when action is supported</returns>
        bool InvokeAction(Model.DashboardMenuAction action);
    }
}
