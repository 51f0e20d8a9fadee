/*
 * Sets a sensor's power-saving schedule, either from values the caller supplies or from a popup
 * where the user edits the asset's current configuration and ValidateTimeIntervals checks it. Once
 * a configuration is chosen, ExecuteJob runs the SDK job, and the result comes back through
 * OnJobEnd. On success a power-saving feature request is built and, when an asset is present,
 * posted through AddFeatureUseCase, whose callbacks end the use case. _powerSavingConfig is shared
 * state read by the feature factory and by DispatchSuccess, so it must hold the chosen
 * configuration before the job runs. Each outcome ends in DispatchSuccess or DispatchFail, which
 * may show popups and then notify the caller.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.PowerSaving;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;

using IJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.PowerSaving.ISdkJob;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class SetPowerSavingUseCase : SdkBaseUseCase<IJob, SetPowerSavingUseCase.Parameter, SetPowerSavingUseCase.ICallback>, Sensors.Contracts.Jobs.PowerSaving.ICallback, AddFeatureUseCase.ICallback
    {
        /// <summary>
        /// Minimum gap in hours between one day's end time and the next day's start time;
        /// ValidateTimeIntervals accepts the schedule as soon as any day pair reaches it.
        /// </summary>
        private const int MinWeeklyContinuousDuration = 4;

        private readonly AddFeatureUseCase _addFeatureUseCase;
        private readonly FeatureFactorySmartSensor _featureFactory;

        private PowerSavingConfig _powerSavingConfig;
        /// <summary>
        /// Kept so the configuration popup can be hidden after the job succeeds; stays null when
        /// values come from the caller.
        /// </summary>
        private IPopup _powerSavingPopup;
        /// <summary>
        /// Built in OnJobEnd after a successful job and passed to OnPowerSavingSuccess.
        /// </summary>
        private SensorFeatureRequest _powerSavingFeature;

        public SetPowerSavingUseCase(AddFeatureUseCase addFeatureUseCase, FeatureFactorySmartSensor featureFactory)
        {
            _addFeatureUseCase = addFeatureUseCase;
            _featureFactory = featureFactory;
        }

        protected override async Task ExecuteUseCaseAsync()
        {
            if (Parameters.RequestValuesFromUser)
            {
                // The popup starts from the asset's stored configuration, so this path needs an
                // asset.
                if (Parameters.Asset == null) throw new NotSupportedException("Asset must be set if RequestValuesFromUser is true");

                _powerSavingConfig = Parameters.Asset.GetPowerSavingConfiguration();
                // The popup stays open while the job runs. On confirm, the edited config replaces
                // both the field and the job parameters. Cancel ends the use case through
                // DispatchFail with no message, so no message popup appears.
                _powerSavingPopup = await Popup.ShowPowerSavingConfigPopupAsync(_powerSavingConfig, ValidateTimeIntervals, (dialogResult, powerSavingConfig) =>
                {
                    if (dialogResult == DialogResult.Confirm)
                    {
                        _powerSavingConfig = powerSavingConfig;
                        Parameters.PowerSavingConfig = powerSavingConfig;
                        // Offset of local time from UTC in whole seconds, taken at confirm time;
                        // for example, UTC+02:00 gives 7200.
                        Parameters.UtcOffset = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalSeconds;
                        ExecuteJob();
                    }
                    else
                    {
                        DispatchFail();
                    }
                });
            }
            else
            {
                // On the caller-supplied path there is no popup, and the configuration is used
                // without ValidateTimeIntervals.
                _powerSavingConfig = Parameters.PowerSavingConfig;
                ExecuteJob();
            }
        }

        protected override void OnFail(string error)
        {
            DispatchFail(error);
        }

        /// <summary>
        /// Because this is async void, callers do not wait for the job; its outcome arrives through
        /// OnJobEnd.
        /// </summary>
        private async void ExecuteJob()
        {
            if (Parameters.ShowPopups) await Popup.ShowProgressAsync();
            await ExecuteSdkJobAsync();
        }

        async void Sensors.Contracts.Jobs.PowerSaving.ICallback.OnJobEnd(bool isSuccessful, string message)
        {
            if (isSuccessful)
            {
                if (_powerSavingPopup != null) await Popup.HidePopupAsync(_powerSavingPopup);
                // Built even without an asset, with Parameters.Asset passed as is, so the caller
                // still receives a feature request.
                _powerSavingFeature = _featureFactory.BuildPowerSavingFeature(Parameters.Asset, _powerSavingConfig);

                if (Parameters.Asset != null)
                {
                    // With an asset, the final outcome is reported later by
                    // OnAddSensorFeatureSuccess or OnAddSensorFeatureError.
                    await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters { Asset = Parameters.Asset, FeatureRequest = _powerSavingFeature }, this);
                }
                else
                {
                    DispatchSuccess();
                }
            }
            else
            {
                DispatchFail();
            }

            // Hides the progress indicator shown by ExecuteJob after either outcome.
            if (Parameters.ShowPopups) await Popup.HideProgressAsync();
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(List<SensorFeatureValueRequest> features)
        {
            DispatchSuccess();
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error)
        {
            // A null error gives a null message, so only OnPowerSavingFail is raised and no popup
            // is shown.
            DispatchFail(error?.Message);
        }

        /// <summary>
        /// Passed to the popup as its validator; errorMessage is set only when the method returns
        /// false.
        /// </summary>
        private bool ValidateTimeIntervals(PowerSavingConfig config, out string errorMessage)
        {
            errorMessage = null;
            bool valid;

            if (!config.IsWeeklyPowerSavingEnabled)
            {
                valid = true;
            }
            else if (config.WeekConfig.Values.All(p => p.Duration == TimeSpan.Zero))
            {
                errorMessage = Localization.GetString("PowerSaving_AllDurationsAreZero");
                valid = false;
            }
            else
            {
                // Looks for one overnight gap of at least MinWeeklyContinuousDuration hours,
                // measured from a day's EndTime to the next day's StartTime plus 24. For example,
                // an EndTime of 22:00 and a next StartTime of 06:00 give 30 - 22 = 8 hours, which
                // passes. The first day that passes returns true at once.
                foreach (var day in config.WeekConfig.Keys)
                {
                    var start = config.WeekConfig[day].EndTime.TotalHours;
                    var end = config.WeekConfig[day.NextDay()].StartTime.TotalHours + 24;

                    if (end - start >= MinWeeklyContinuousDuration)
                    {
                        return true;
                    }
                }
                
                errorMessage = Localization.GetString("PowerSaving_IntervalWarning");
                valid = false;
            }

            return valid;
        }

        private async void DispatchSuccess()
        {
            if (Parameters.ShowPopups)
            {
                // Disabled power saving shows a plain success message; otherwise the weekly
                // schedule is displayed.
                if (_powerSavingConfig.IsEnabled == false)
                {
                    var description = Localization.GetString("Text_PowerSavingDisabled");
                    await Popup.ShowMessageAsync(Localization.GetString("Title_OperationSuccessful"), description);
                }
                else
                {
                    await Popup.ShowPowerSavingWeekDetailsAsync(_powerSavingConfig.WeeklySchedule);
                }
            }
            
            // The caller is notified only after any popup has been awaited.
            Callback?.OnPowerSavingSuccess(_powerSavingFeature);
        }

        private async void DispatchFail(string message = null)
        {
            // A popup appears only when ShowPopups is set and a message exists; the caller is
            // notified either way.
            if (Parameters.ShowPopups && !string.IsNullOrEmpty(message)) await Popup.ShowMessageAsync(message);
            Callback?.OnPowerSavingFail();
        }

        public class Parameter : Sensors.Contracts.Jobs.PowerSaving.Parameter
        {
            /// <summary>
            /// Defaults to the popup path, which requires Asset.
            /// </summary>
            public bool RequestValuesFromUser { get; set; } = true;
        }

        public interface ICallback
        {
            void OnPowerSavingSuccess(SensorFeatureRequest powerSavingFeature);
            void OnPowerSavingFail();
        }
    }
}
