/*
 * Guides a step-by-step measurement with a handheld device and shows a title, a video and a
 * Continue button for each step. The first Continue opens a sensor scan limited to handheld
 * devices. Once a device is picked, the use case starts with this object as its callback, and each
 * later Continue asks the use case for its next state. The use case reports back through
 * ICallback: state changes, errors, warnings, temperature, battery, and final success or failure.
 * These calls update the bound properties and close the progress popup that Continue opened.
 * Leaving the page stops the use case.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.AdvancedMeasurement
{
    public class AdvancedMeasurementViewModel
        : PageBaseViewModel, AdvancedMeasurementUseCase.ICallback
    {
        #region Variables
        /// <summary>
        /// Started in StartAdvancedMeasurement, advanced in CmdContinue and stopped in OnDestroy.
        /// </summary>
        private readonly AdvancedMeasurementUseCase _advancedMeasurementUseCase;
        /// <summary>
        /// Set in OnCreate and null unless the navigation data is AdvancedMeasurementParameters.
        /// Sensor selection and measurement start both read _parameters.Asset, so this page needs
        /// those parameters.
        /// </summary>
        private AdvancedMeasurementParameters _parameters;
        /// <summary>
        /// The device picked on the scan page; null means selection was cancelled.
        /// </summary>
        private DeviceModel _sensor;
        /// <summary>
        /// The last More Info popup, kept so a state change or an error can close it.
        /// </summary>
        private IPopup _moreInfoPopup;

        #endregion
        #region Properties
        public string Title
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// The steps this page knows, in order; state callbacks for any other value only clear the
        /// error.
        /// </summary>
        public List<ShowOffState> States
        {
            get => Get<List<ShowOffState>>();
            set => Set(value);
        }

        public ShowOffState State
        {
            get => Get<ShowOffState>();
            set => Set(value);
        }

        public bool ShowContinuousTemperature
        {
            get => Get<bool>();
            set => Set(value);
        }

        public string VideoSource
        {
            get => Get<string>();
            set => Set(value);
        }

        public float Temperature
        {
            get => Get<float>();
            set => Set(value);
        }

        public BatteryLevel CumulativeBattery
        {
            get => Get<BatteryLevel>();
            set => Set(value);
        }

        public bool ShowContinue
        {
            get => Get<bool>();
            set => Set(value);
        }

        /// <summary>
        /// The two flags are computed before Set, so they already match the new value when the
        /// error state change is raised.
        /// </summary>
        public ErrorState CurrentErrorState
        {
            get => Get<ErrorState>();
            set
            {
                SetHasFatalError(value);
                SetHasErrorDescription(value);
                Set(value);
            }
        }

        public bool HasFatalError
        {
            get => Get<bool>();
            set => Set(value);
        }

        public bool HasErrorDescription
        {
            get => Get<bool>();
            set => Set(value);
        }
        #endregion
        #region Constructors
        /// <summary>
        /// base(false) makes this a full page, so lifecycle logging and session checks run.
        /// </summary>
        public AdvancedMeasurementViewModel(AdvancedMeasurementUseCase advancedMeasurementUseCase) : base(false)
        {
            _advancedMeasurementUseCase = advancedMeasurementUseCase;
            ShowContinue = true;
            ShowContinuousTemperature = false;
            States = new List<ShowOffState> { ShowOffState.TurningOnDevice, ShowOffState.AcRemoveM1, ShowOffState.AcRemoveM2, ShowOffState.LaserShaft, ShowOffState.LaserNDE, ShowOffState.LaserDE, ShowOffState.AssemblyM1M2, ShowOffState.BlinkingLeds };
            VideoSource = GetVideoSource(ShowOffState.TurningOnDevice);
            // Going through the setter also resets HasFatalError and HasErrorDescription.
            CurrentErrorState = ErrorState.NoError;

            // Command keys come from the method names: CmdMoreInfo becomes "MoreInfo" and
            // CmdContinue becomes "Continue".
            CreateCommand(CmdMoreInfo);
            CreateCommand(CmdContinue);
        }
        #endregion

        #region Overrides
        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            _parameters = navigationData as AdvancedMeasurementParameters;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            _advancedMeasurementUseCase.Stop();
        }

        public override async void OnBackRequested()
        {
            // No measurement runs yet on the first step, so Back leaves at once; on any other step
            // the user must confirm.
            if (State == ShowOffState.TurningOnDevice)
            {
                base.OnBackRequested();
            }
            else
            {
                await Popup.ShowMessageAsync(null, Localization.GetString("Dialog_Add_Asset_Abort"), Localization.GetString("Button_No"), Localization.GetString("Button_Yes"), dialogResult =>
                {
                    // Only the right-hand button, which shows the Yes text, leaves the page.
                    if (dialogResult == Contracts.DialogResult.OkOrRight)
                        base.OnBackRequested();
                });
            }
        }
        #endregion

        #region Private Methods
        private async void CmdContinue()
        {
            // The progress popup stays up until a callback hides it. If sensor selection is
            // cancelled, OnSensorSelectionDone hides it.
            await Popup.ShowProgressAsync();
            // Continue picks a device on the first step only; on later steps it moves the running
            // use case forward.
            if (State == ShowOffState.TurningOnDevice)
                StartSensorSelection();
            else
                _advancedMeasurementUseCase.GoNextState();
        }

        private async void CmdMoreInfo()
        {
            // The state name builds four localization keys; LaserShaft, for example, gives
            // "AdvancedMeasurement_PopupTitle_LaserShaft".
            var stateStr = System.Enum.GetName(typeof(ShowOffState), State);
            _moreInfoPopup = await Popup.ShowHandHeldMoreInfoPopupAsync(Localization.GetString($"AdvancedMeasurement_PopupTitle_{stateStr}"), Localization.GetString($"AdvancedMeasurement_StateDescr_{stateStr}"), Localization.GetString($"AdvancedMeasurement_StateNote_{stateStr}"), Localization.GetString($"AdvancedMeasurement_ContinueDescr_{stateStr}"),null);
        }

        private async void StartSensorSelection()
        {
            // The scan page hands its result back through OnSensorSelectionDone.
            await Navigation.GoPageAsync<ISensorScanPage>(new ScanSensorParameters
            {
                AssetCurrent = _parameters.Asset,
                Title = Localization.GetString("Text_SelectHandheldDevice"),
                FilterBySensorTypes = new[] { SensorType.HandHeld },
                Scenario = ScanSensorScenario.AdvancedMeasurement
            }, OnSensorSelectionDone);
        }

        private void OnSensorSelectionDone(object result)
        {
            // A result of another type, or one with no SelectedDeviceResult, is treated as a
            // cancelled selection.
            var resp = result as ScanSensorParameters;

            _sensor = resp?.SelectedDeviceResult;

            if (_sensor != null)
            {
                StartAdvancedMeasurement();
            }
            else
                Popup.HideProgressAsync();
        }

        private async void StartAdvancedMeasurement()
        {
            // The device name is passed as DeviceID. ShowPopups is false because this page shows
            // its own messages from the callbacks.
            await _advancedMeasurementUseCase.ExecuteAsync(
                new AdvancedMeasurementUseCase.Parameter()
                {
                    Asset = _parameters.Asset,
                    WithoutAsset = new SensorInformation(){DeviceID = _sensor.Name, SensorTypeKey = _sensor.SensorTypeKey},
                    AutoConnectionClose = true,
                    ShowPopups = false
                }, this);
        }

        void AdvancedMeasurementUseCase.ICallback.OnMeasurementStateChanged(ShowOffState state)
        {
            // The error is cleared even for a state outside States.
            CurrentErrorState = ErrorState.NoError;
            var stateStr = System.Enum.GetName(typeof(ShowOffState), state);
            if (States.Contains(state))
            {
                State = state;
                Title = Localization.GetString($"AdvancedMeasurement_PopupTitle_{stateStr}");
                VideoSource = GetVideoSource(state);
                // Continue, temperature and video all follow the new step, so each step sets them
                // afresh.
                ShowContinue = GetShowContinue(state);
                ShowContinuousTemperature = GetShowTemperature(state);

                if (_moreInfoPopup != null)
                    Popup.HidePopupAsync(_moreInfoPopup);
                Popup.HideProgressAsync();
            }
        }

        void AdvancedMeasurementUseCase.ICallback.OnMeasurementErrorState(ErrorState error)
        {
            // Errors keep the current step and only change the flags and the popups.
            CurrentErrorState = error;
            if (_moreInfoPopup != null)
                Popup.HidePopupAsync(_moreInfoPopup);
            Popup.HideProgressAsync();
        }

        void AdvancedMeasurementUseCase.ICallback.OnMeasurementWarningState(WarningCode warning)
        {
            CurrentErrorState = ErrorState.NoError;
            Popup.HideProgressAsync();
            // The warning's text completes the localization key. The message hides itself after 3
            // seconds.
            Popup.ShowMessageAndAutoHideAsync(Localization.GetString("Text_Warning"), Localization.GetString($"AdvancedMeasurement_WarningDescr_{warning}"), null, TimeSpan.FromSeconds(3));
        }

        void AdvancedMeasurementUseCase.ICallback.OnMeasurementTemperatureRead(ObjectTemperature temperature)
        {
            Temperature = temperature.Temperature;
        }

        void AdvancedMeasurementUseCase.ICallback.OnMeasurementBatteryPercentageRead(byte batteryPercentage)
        {
            // Bands: 50 to 100 is Full, 20 to 49 is Medium, below 20 is Low. For example, 35
            // gives Medium.
            if (batteryPercentage >= 50)
                CumulativeBattery = BatteryLevel.Full;
            else if (batteryPercentage < 50 && batteryPercentage >= 20)
                CumulativeBattery = BatteryLevel.Medium;
            else
                CumulativeBattery = BatteryLevel.Low;
        }

        void AdvancedMeasurementUseCase.ICallback.OnMeasurementSuccess(HandHeldMeasurement measurement)
        {
            // Once the user dismisses the message, the page goes back.
            Popup.ShowMessageAsync(Localization.GetString("Text_MeasurementsAdded"), true, false, r => Navigation.GoBackAsync());
        }

        void AdvancedMeasurementUseCase.ICallback.OnMeasurementFail(string message)
        {
            // A null message falls back to the Error_Common text; either way the page goes back
            // after the dialog.
            Popup.ShowMessageAsync(Localization.GetString("Text_Error"), message ?? Localization.GetString("Error_Common"), null, null, r => Navigation.GoBackAsync());
        }

        /// <summary>
        /// CmdContinue is the only place that calls GoNextState, so on LaserShaft and BlinkingLeds
        /// only a state change from the use case moves the flow on.
        /// </summary>
        private bool GetShowContinue(ShowOffState state)
        {
            switch (state)
            {
                case ShowOffState.LaserShaft:
                case ShowOffState.BlinkingLeds:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// The temperature readout is shown only on the two laser steps LaserNDE and LaserDE.
        /// </summary>
        private bool GetShowTemperature(ShowOffState state)
        {
            switch (state)
            {
                case ShowOffState.LaserNDE:
                case ShowOffState.LaserDE:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Builds an embedded resource path; LaserNDE, for example, gives
        /// "Resources.Videos.AdvancedMeasurement.laser_NDE.mp4". Any other state gives an empty
        /// string.
        /// </summary>
        private string GetVideoSource(ShowOffState state)
        {
            var resources = "Resources.Videos.AdvancedMeasurement";
            switch (state)
            {
                case ShowOffState.TurningOnDevice:
                    return $"{resources}.turn_on_device.mp4";
                case ShowOffState.AcRemoveM1:
                    return $"{resources}.ac_remove_m1.mp4";
                case ShowOffState.AcRemoveM2:
                    return $"{resources}.ac_remove_m2.mp4";
                case ShowOffState.LaserShaft:
                    return $"{resources}.laser_shaft.mp4";
                case ShowOffState.LaserNDE:
                    return $"{resources}.laser_NDE.mp4";
                case ShowOffState.LaserDE:
                    return $"{resources}.laser_DE.mp4";
                case ShowOffState.AssemblyM1M2:
                    return $"{resources}.assembly_m1_m2.mp4";
                case ShowOffState.BlinkingLeds:
                    return $"{resources}.blinking_leds.mp4";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// This depends on the numeric order of ErrorState: values from Battery to Temp inclusive,
        /// and any value above Temperature, count as fatal. Reordering the enum changes which
        /// errors count.
        /// </summary>
        private void SetHasFatalError(ErrorState errorState)
        {
            HasFatalError = ((int)errorState >= (int)ErrorState.Battery && (int)errorState <= (int)ErrorState.Temp) //if the error is any of these
                || (int)errorState > (int)ErrorState.Temperature;
        }

        private void SetHasErrorDescription(ErrorState errorState)
        {
            // This range overlaps the fatal range, so one error can set both flags.
            HasErrorDescription = (int)errorState >= (int)ErrorState.Battery && (int)errorState <= (int)ErrorState.Temperature; 
        }
        #endregion
    }
}
