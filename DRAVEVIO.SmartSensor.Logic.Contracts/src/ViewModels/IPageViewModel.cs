using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.ViewModels
{
    /// <summary>
    /// Defines a interface that the Xamarin.Forms.ContentPage controller should/can execute
    /// when certain page lifecycle events happen.
    /// </summary>
    public interface IPageViewModel
    {
        /// <summary>
        /// Get called when the page has been created.
        /// </summary>
        /// <param name="navigationData">optional navigation data bundle</param>
        void OnCreate(object navigationData);

        /// <summary>
        /// Gets called when the page gets visible.
        /// </summary>
        void OnStart();

        /// <summary>
        /// Gets called when the page gets visible and got focus.
        /// </summary>
        void OnResume();

        /// <summary>
        /// Gets called when the page loses the focus, but is still visible to the user.
        /// </summary>
        void OnPause();

        /// <summary>
        /// Gets called when the page is completely hidden.
        /// </summary>
        void OnStop();

        /// <summary>
        /// Gets called when the page is removed from the navigation stack.
        /// Can be used to cleanup the ViewModel, as it will get garbage collected
        /// after this method call.
        /// </summary>
        void OnDestroy();

        /// <summary>
        /// Gets called when the BackButton of the device is being pressed.
        /// </summary>
        void OnBackRequested();

        /// <summary>
        /// Commands are looked up by name so views can bind them without knowing the concrete type.
        /// </summary>
        IDictionary<string, ICommand> Commands { get; }

        /// <summary>
        /// Raised whenever a property value has changed 
        /// </summary>
        event PropertyChangedEventHandler PropertyChanged;
    }
}
