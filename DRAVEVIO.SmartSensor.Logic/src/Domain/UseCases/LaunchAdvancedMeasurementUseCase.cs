/*
 * Runs the advanced-measurement entry flow. After the user confirms a prompt, it loads
 * measurements from the asset's sensor through LoadMeasurementsUseCase, registering itself as that
 * use case's callback. On success, or when the user chooses to continue after a failure, it
 * navigates to the laser warning page for the asset. A failure opens a dialog that can retry the
 * load repeatedly.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.ViewModels.AdvancedMeasurement;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Launch advanced measurement run use case
    /// </summary>
    public class LaunchAdvancedMeasurementUseCase : IUseCaseBase, IUseCase<LaunchAdvancedMeasurementUseCase.Parameters>, LoadMeasurementsUseCase.ICallback
    {
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly INavigationManager _navigation;
        private readonly LoadMeasurementsUseCase _loadMeasurementsUseCase;
        /// <summary>
        /// Set by ExecuteAsync and read later by the load, retry-text and navigation steps, so
        /// those only work after ExecuteAsync has run; a new ExecuteAsync replaces it for any
        /// pending callback.
        /// </summary>
        private Parameters _parameters;

        /// <summary>
        /// LaunchAdvancedMeasurementUseCase constructor
        /// </summary>
        public LaunchAdvancedMeasurementUseCase(IPopupManager popup, ILocalization localization, INavigationManager navigation, LoadMeasurementsUseCase loadMeasurementsUseCase)
        {
            _popup = popup;
            _localization = localization;
            _navigation = navigation;
            _loadMeasurementsUseCase = loadMeasurementsUseCase;
        }

        /// <summary>
        /// Executes the use case
        /// </summary>
        /// <param name="parameters">The parameters</param>
        /// <returns>The completed task</returns>
        public async Task ExecuteAsync(Parameters parameters)
        {
            // Stored before the dialog because the confirmation handler and the load callbacks
            // read it.
            _parameters = parameters;
            await _popup.ShowMessageAsync(_localization.GetString("Title_AdvancedMeasurement"), _localization.GetString("Text_AdvancedMeasurement_Prompt"), _localization.GetString("Button_Cancel"), _localization.GetString("Button_OK"),
                async dialogResult =>
                {
                    // Any result other than Confirm ends the flow without loading.
                    if (dialogResult == DialogResult.Confirm)
                    {
                        await LoadMeasurementsAsync();
                    }
                });
        }

        /// <summary>
        /// Stops the use case
        /// </summary>
        public void Stop()
        {
            // No state of its own to release; stopping is delegated to the inner load.
            _loadMeasurementsUseCase.Stop();
        }

        // Private

        private async Task LoadMeasurementsAsync()
        {
            // Passes this as the callback so the outcome comes back through OnMeasurementsSuccess
            // or OnMeasurementsFail. The nameplate to restore is built from the asset's own
            // properties.
            await _loadMeasurementsUseCase.ExecuteAsync(new LoadMeasurementsUseCase.Parameter()
            {
                Asset = _parameters.Asset,
                SelfTestRequest = false,
                AutoConnectionClose = true,
                MeasurementOnDemand = false,
                NameplateToBeRestored = new Common.DataModels.Models.NameplateData(_parameters.Asset.AssetProperties),
                ApplyConnectionImprovementConfig = false,
                ShowPopups = false
            }, this);
        }

        /// <summary>
        /// Progress text is ignored in this flow.
        /// </summary>
        void LoadMeasurementsUseCase.ICallback.OnCommandProgress(string newStatus) { }

        /// <summary>
        /// async void because the interface method returns void; the caller cannot await the dialog
        /// or see exceptions raised after the first await.
        /// </summary>
        async void LoadMeasurementsUseCase.ICallback.OnMeasurementsFail(string message)
        {
            // Shows the failure message followed by a retry hint naming the sensor, with cancel,
            // continue and retry choices.
            await _popup.ShowMessageAsync(_localization.GetString("Dialog_Title_Retry_Load_Measurement"), $"{message}\n\n{GetRetryText()}",
               _localization.GetString("Button_Cancel"), _localization.GetString("Button_Continue"), _localization.GetString("Button_Retry"),
                async dialogResult =>
                {
                    switch (dialogResult)
                    {
                        case DialogResult.Confirm:
                            // Re-running the load can end in this handler again, so the user can
                            // retry any number of times.
                            await LoadMeasurementsAsync();
                            break;
                        case DialogResult.Neutral:
                            // Proceeds to the advanced measurement path even though loading
                            // failed.
                            await NavigateToAdvancedMeasurementPageAsync();
                            break;
                    }
                });
        }

        async void LoadMeasurementsUseCase.ICallback.OnMeasurementsSuccess(Sensors.Contracts.Jobs.LoadMeasurements.Result result)
        {
            await NavigateToAdvancedMeasurementPageAsync();
        }

        private string GetRetryText()
        {
            // The localized text is a format string whose first placeholder receives the sensor
            // identifier; Asset.Sensor must be set.
            return string.Format(_localization.GetString("Text_AdvancedMeasurement_Retry"), _parameters.Asset.Sensor.SensorIdentifier);
        }

        private async Task NavigateToAdvancedMeasurementPageAsync()
        {
            // The laser warning page is opened first and receives the asset.
            await _navigation.GoPageAsync<ILaserWarningPage>(new LaserWarningParameters()
            {
                Asset = _parameters.Asset
            });
        }

        /// <summary>
        /// Launch advanced measurement run parameters
        /// </summary>
        public class Parameters
        {
            /// <summary>
            /// Asset information
            /// </summary>
            public AssetExtendedResponse Asset { get; set; }
        }
    }
}
