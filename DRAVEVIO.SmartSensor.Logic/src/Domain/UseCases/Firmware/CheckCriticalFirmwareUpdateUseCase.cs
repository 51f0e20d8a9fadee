/*
 * Runs a critical-firmware check for a sensor and, when needed, hands the sensor to the firmware
 * setup use case, then checks again. ExecuteAsync builds one Flow of four steps: an optional
 * bootloader-mode check, the critical-update test, a confirmation popup and the firmware update.
 * Each step reports back through _flow.Next, End or Fail, sometimes from inside a nested use
 * case's callback. When the setup use case succeeds, the same flow is started again with
 * _downloadAgain set, so fresh sensor info is fetched and the popup is skipped. The outcome
 * reaches the caller only through ICallback.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Firmware
{
    public class CheckCriticalFirmwareUpdateUseCase : IUseCase<CheckCriticalFirmwareUpdateUseCase.Parameters, CheckCriticalFirmwareUpdateUseCase.ICallback>,
                                                      SetupSensorForFirmwareUpdateUseCase.ICallback,
                                                      CheckBootloaderModeUseCase.ICallback
    {
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly SetupSensorForFirmwareUpdateUseCase _setupSensorForFirmwareUpdateUseCase;
        private readonly GetSensorInfoUseCase _getSensorInfoUseCase;
        private readonly CheckBootloaderModeUseCase _checkBootloaderModeUseCase;

        /// <summary>
        /// Parameters are kept for the whole run; CheckCriticalFwUpdate replaces SensorInfoResult
        /// on each repeat run.
        /// </summary>
        private Parameters _parameters;
        private ICallback _callback;
        private Flow _flow;

        /// <summary>
        /// Set only by the bootloader check. On a repeat run where that check is skipped, it keeps
        /// its last value.
        /// </summary>
        private bool _sensorInBootloaderMode;
        /// <summary>
        /// False on the first pass and true after each successful firmware setup. It decides
        /// whether sensor info is fetched again and whether the popup is shown.
        /// </summary>
        private bool _downloadAgain;

        public CheckCriticalFirmwareUpdateUseCase(IPopupManager popup,
                                                  ILocalization localization,
                                                  SetupSensorForFirmwareUpdateUseCase setupSensorForFirmwareUpdateUseCase,
                                                  GetSensorInfoUseCase getSensorInfoUseCase,
                                                  CheckBootloaderModeUseCase checkBootloaderModeUseCase)
        {
            _popup = popup;
            _localization = localization;
            _setupSensorForFirmwareUpdateUseCase = setupSensorForFirmwareUpdateUseCase;
            _getSensorInfoUseCase = getSensorInfoUseCase;
            _checkBootloaderModeUseCase = checkBootloaderModeUseCase;
        }

        /// <summary>
        /// Both flags are reset here, so an earlier run's state does not carry over. The returned
        /// task is already complete; the result comes later through the callback.
        /// </summary>
        public Task ExecuteAsync(Parameters parameters, ICallback callback = null)
        {
            _parameters = parameters;
            _callback = callback;
            _downloadAgain = false;
            _sensorInBootloaderMode = false;

            _flow = Flow.CreateFlow(FlowTask.New(CheckForBootloaderMode).ExecuteIf(ShouldCheckForBootloaderMode).Optional(),
                                    FlowTask.New(CheckCriticalFwUpdate),
                                    FlowTask.New(ShowCriticalUpdatePopup).ExecuteIf(IsCriticalUpdatePopupRequired),
                                    FlowTask.New(UpdateFirmware));

            StartFlow();

            return Task.FromResult(true);
        }

        public void Stop()
        {
        }

        #region Flow

        /// <summary>
        /// Popups are off and the connection is kept open, so the flow can go on talking to the
        /// sensor. The result arrives through this class's CheckBootloaderModeUseCase.ICallback
        /// methods.
        /// </summary>
        private async void CheckForBootloaderMode()
        {
            var parameter = new CheckBootloaderModeUseCase.Parameter
            {
                AutoConnectionClose = false,
                ShowPopups = false,
                WithoutAsset = _parameters.WithoutAsset,
            };
            await _checkBootloaderModeUseCase.ExecuteAsync(parameter, this);
        }

        private bool ShouldCheckForBootloaderMode()
        {
            return _checkBootloaderModeUseCase.IsSupported(_parameters.WithoutAsset.SensorTypeKey);
        }

        void CheckBootloaderModeUseCase.ICallback.OnCheckBootloaderModeSuccess(bool isBootloaderMode)
        {
            _sensorInBootloaderMode = isBootloaderMode;
            _flow.Next();
        }

        void CheckBootloaderModeUseCase.ICallback.OnCheckBootloaderModeFail(string message)
        {
            // The message is dropped, so the caller gets a null error message.
            _flow.Fail(null);
        }

        /// <summary>
        /// An update counts as critical only when one is available and it is either enforced or the
        /// sensor is in bootloader mode. For example, available but not enforced, outside
        /// bootloader mode, ends the flow as a success with no update. A null sensor or a null
        /// FirmwareUpdate also ends it.
        /// </summary>
        private async void CheckCriticalFwUpdate()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_CheckCriticalFirmwareUpdate"), true);

            // Only on a repeat run, after a firmware setup, is the sensor info fetched again with
            // the cache off. This shows whether a further critical update is still pending.
            if (_downloadAgain)
            {
                _parameters.SensorInfoResult = await GetSensorInfoAsync();

                if (_parameters.SensorInfoResult.Error != null)
                {
                    _flow.Fail(_localization.GetString("Error_Common"));
                    return;
                }
            }

            var fwUpdate = _parameters.SensorInfoResult.Sensor?.FirmwareUpdate;

            if (fwUpdate?.UpdateAvailable == true &&
                (fwUpdate.UpdateEnforced || _sensorInBootloaderMode))
                _flow.Next();
            else
                _flow.End();
        }

        /// <summary>
        /// The user confirms only once. Later loops after a completed update go straight to
        /// UpdateFirmware.
        /// </summary>
        private bool IsCriticalUpdatePopupRequired()
        {
            return !_downloadAgain;
        }

        /// <summary>
        /// Confirm moves on to the update. Any other result fails the flow with a null message.
        /// </summary>
        private async void ShowCriticalUpdatePopup()
        {
            await _popup.ShowMessageAsync(_localization.GetString("Title_CriticalFirmwareUpdateAvailable"),
                                    _localization.GetString("Text_CriticalFirmwareUpdateAvailableAtCommissioning"),
                                    _localization.GetString("Button_Cancel"),
                                    _localization.GetString("Button_UpdateSensorFirmware"),
                                    result =>
                                    {
                                        if (result == DialogResult.Confirm)
                                            _flow.Next();
                                        else
                                            _flow.Fail(null);
                                    });
        }

        /// <summary>
        /// Sensor can be dereferenced here because CheckCriticalFwUpdate only calls Next when
        /// Sensor?.FirmwareUpdate was non-null.
        /// </summary>
        private async void UpdateFirmware()
        {
            await _setupSensorForFirmwareUpdateUseCase.ExecuteAsync(new SetupSensorForFirmwareUpdateUseCase.Parameters
            {
                WithoutAsset = new SensorInformation
                {
                    DeviceID = _parameters.SensorInfoResult.Sensor.SensorIdentifier,
                    SensorTypeKey = _parameters.WithoutAsset.SensorTypeKey,
                    FirmwareVersion = _parameters.SensorInfoResult.Sensor.FirmwareVersion,
                    FirmwareUpdate = _parameters.SensorInfoResult.Sensor.FirmwareUpdate,
                },
                SensorInfoResult = _parameters.SensorInfoResult,
                UseCache = false,
                SensorInBootloaderMode = _sensorInBootloaderMode,
            }, this);
        }

        void SetupSensorForFirmwareUpdateUseCase.ICallback.OnSelectSensorForFirmwareUpdateSuccess()
        {
            // Restarting the same flow makes the check loop until no critical update remains or a
            // step fails.
            _downloadAgain = true;

            StartFlow();
        }

        void SetupSensorForFirmwareUpdateUseCase.ICallback.OnSelectSensorForFirmwareUpdateFail()
        {
            _flow.Fail(null);
        }

        #endregion

        private void OnSuccess()
        {
            _callback?.OnCheckCriticalFirmwareUpdateSuccess();
        }

        private void OnFail(object error)
        {
            _callback?.OnCheckCriticalFirmwareUpdateFail(error?.ToString());
        }

        /// <summary>
        /// Used both for the first start and for each restart, always with the same success and
        /// failure handlers.
        /// </summary>
        private void StartFlow() => _flow.Start(OnSuccess, OnFail);

        /// <summary>
        /// Needs SensorInfoResult.Sensor to be non-null. It is only called on repeat runs, which
        /// follow a run where Sensor was present.
        /// </summary>
        private async Task<SensorInfoResult> GetSensorInfoAsync()
        {
            var result = await _getSensorInfoUseCase.ExecuteAsync(new GetSensorInfoUseCase.Parameters
            {
                SensorId = _parameters.SensorInfoResult.Sensor.SensorIdentifier,
                SensorType = _parameters.WithoutAsset.SensorTypeKey.SensorType,
                UseCache = false
            });

            return result;
        }

        public class Parameters
        {
            public ISensorInformation WithoutAsset { get; set; }
            public SensorInfoResult SensorInfoResult { get; set; }
        }

        public interface ICallback
        {
            void OnCheckCriticalFirmwareUpdateSuccess();
            void OnCheckCriticalFirmwareUpdateFail(string errorMessage = null);
        }
    }
}
