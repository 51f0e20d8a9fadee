/*
 * Enables or disables speed synchronization between a master sensor and a slave asset as a
 * sequence of Flow steps. The master asset is looked up first, a confirmation popup appears when
 * disabling, and then the synchronization is set and its feature uploaded for the master and then
 * for the slave. Each step advances the flow only by calling Next or Fail, some of them later from
 * the SetSynchronization or AddFeature callbacks. _synchronizationFeature carries the feature from
 * a set step to the upload step that follows it. Failures in those callbacks go to a retry dialog,
 * and the flow's end shows a success popup or an error popup that depends on the step.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor
{
    public class SynchronizeMasterSlaveUseCase : IUseCase<SynchronizeMasterSlaveUseCase.Parameter, SynchronizeMasterSlaveUseCase.ICallback>, 
        SetSynchronizationUseCase.ICallback, AddFeatureUseCase.ICallback
    {
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly SetSynchronizationUseCase _setSynchronizationUseCase;
        private readonly AddFeatureUseCase _addFeatureUseCase;
        private readonly MemoryStorage<AssetExtendedResponse> _assetStorage;

        /// <summary>
        /// Created anew on each ExecuteAsync call. The step methods and the callbacks all use this
        /// instance to advance or fail.
        /// </summary>
        private Flow _synchronizationFlow;
        private Parameter _parameters;
        private ICallback _callback;
        /// <summary>
        /// Null when no master identifier is available or no stored asset matches it.
        /// </summary>
        private AssetExtendedResponse _masterAsset;
        /// <summary>
        /// Set by a successful synchronization step and cleared after a successful upload. An
        /// upload step runs only while this value is non-null.
        /// </summary>
        private SensorFeatureRequest _synchronizationFeature;

        public SynchronizeMasterSlaveUseCase(IPopupManager popup, ILocalization localization, 
            SetSynchronizationUseCase setSynchronizationUseCase, AddFeatureUseCase addFeatureUseCase,
            MemoryStorage<AssetExtendedResponse> assetStorage)
        {
            _popup = popup;
            _localization = localization;
            _setSynchronizationUseCase = setSynchronizationUseCase;
            _addFeatureUseCase = addFeatureUseCase;
            _assetStorage = assetStorage;
        }

        public Task ExecuteAsync(Parameter parameters, ICallback callback = null)
        {
            _parameters = parameters;
            _callback = callback;
            // The order matters: each upload step depends on the feature produced by the set step
            // just before it. Each ExecuteIf condition is a method, so it reads the state the
            // earlier steps left behind.
            _synchronizationFlow = Flow.CreateFlow(
                FlowTask.New(LoadMasterAsset),
                FlowTask.New(ShowDisableSyncWarningPopup).ExecuteIf(IsDisableSyncOperation),
                FlowTask.New(SetSyncForMasterSensor).ExecuteIf(IsSyncMasterNeeded),
                FlowTask.New(UpdateMasterSensorFeatures).ExecuteIf(IsUpdateMasterSensorFeaturesNeeded),
                FlowTask.New(SetSyncForSlaveSensor).ExecuteIf(IsSyncSlaveNeeded),
                FlowTask.New(UpdateSlaveSensorFeatures).ExecuteIf(IsUpdateSlaveSensorFeaturesNeeded)
            );
            // Cancelling the disable popup fails the flow with null, which OnFlowFailed treats as
            // a silent abort.
            _synchronizationFlow.Start(() => OnFlowSuccessful(), failReason => OnFlowFailed(failReason as string));
            // Returns as soon as the flow has started. Completion is reported only through the
            // callback.
            return Task.FromResult(true);
        }

        /// <summary>
        /// Only the synchronization use case is stopped, and the flow and any running upload are
        /// not cancelled here.
        /// </summary>
        public void Stop()
        {
            _setSynchronizationUseCase.Stop();
        }

        private void LoadMasterAsset()
        {
            // An explicit MasterSensorIdentifier wins. Otherwise the identifier comes from the
            // slave asset's MasterMotorSensorIdentifier feature value.
            var masterIdentifier = _parameters.MasterSensorIdentifier ?? _parameters.SlaveAsset.GetFeature(SensorFeatureType.MasterMotorSensorIdentifier)?.FeatureValue?.ToString();
            if (!string.IsNullOrEmpty(masterIdentifier))
            {
                _masterAsset = _assetStorage.Items.FirstOrDefault(p => p.Sensor?.SensorIdentifier == masterIdentifier);
            }

            // This step is synchronous, so it advances the flow itself.
            _synchronizationFlow.Next();
        }

        private bool IsDisableSyncOperation() => !_parameters.Enable;

        private async void ShowDisableSyncWarningPopup()
        {
            var message = string.Format(_localization.GetString("Sync_DisableWarning"), ((AssetSensorResponse)_masterAsset)?.AssetName, ((AssetSensorResponse)_parameters.SlaveAsset)?.AssetName);
            // Proceed is the secondary button, and only that choice continues the flow.
            await _popup.ShowMessageAsync(_localization.GetString("Sync_Title_DisableWarning"), message, _localization.GetString("Text_Cancel"), _localization.GetString("Text_Proceed"), result =>
            {
                if (result == DialogResult.SecondaryButton)
                    _synchronizationFlow.Next();
                else
                    _synchronizationFlow.Fail(null);
            });
        }

        private bool IsSyncMasterNeeded()
        {
            var speedSyncFeature = _masterAsset.GetFeature(SensorFeatureType.EnableSpeedSync)?.FeatureValue?.ToString();
            // When disabling, the master is processed only if its EnableSpeedSync feature parses
            // as true. When enabling, it is processed whenever a master asset was found.
            return !_parameters.Enable ? speedSyncFeature.ParseBoolean() : _masterAsset != null;
        }

        private async void SetSyncForMasterSensor()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Sync_SettingPrimarySensor"));
            // The master asset is marked as Master while the synchronization use case runs, and it
            // is reset to Single once that ExecuteAsync returns.
            _masterAsset.SensorRange = SensorRange.Master;
            await _setSynchronizationUseCase.ExecuteAsync(new SetSynchronizationUseCase.Parameter
            {
                Enable = _parameters.Enable,
                Asset = _masterAsset,
                ShowPopups = false
            }, this);
            _masterAsset.SensorRange = SensorRange.Single;
        }

        /// <summary>
        /// Also requires the master step's condition, so a master that was skipped is never
        /// uploaded to.
        /// </summary>
        private bool IsUpdateMasterSensorFeaturesNeeded() => IsSyncMasterNeeded() && _synchronizationFeature != null;

        private async void UpdateMasterSensorFeatures()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Sync_UploadingChanges"));
            await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters
            {
                Asset = _masterAsset,
                FeatureRequest = _synchronizationFeature,
            }, this);
        }

        private bool IsSyncSlaveNeeded() => _parameters.SlaveAsset != null;

        private async void SetSyncForSlaveSensor()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Sync_SettingSecondarySensor"));

            // The MAC comes from the master sensor's property named "MAC". It is null when there
            // is no master or no such property.
            var mac = _masterAsset?.Sensor?.Properties?.FirstOrDefault(p => p.PropertyName.Equals("MAC"))?.PropertyValue;
            await _setSynchronizationUseCase.ExecuteAsync(new SetSynchronizationUseCase.Parameter
            {
                Enable = _parameters.Enable,
                Asset = _parameters.SlaveAsset,
                MasterSensorIdentifier = ((AssetSensorResponse)_masterAsset)?.DeviceID,
                MasterSensorMAC = mac,
                ShowPopups = false
            }, this);
        }

        /// <summary>
        /// This upload uses the feature produced by SetSyncForSlaveSensor, because the master's
        /// feature was cleared after its own upload.
        /// </summary>
        private bool IsUpdateSlaveSensorFeaturesNeeded() => IsSyncSlaveNeeded() && _synchronizationFeature != null;

        private async void UpdateSlaveSensorFeatures()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Sync_UploadingChanges"));
            await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters
            {
                Asset = _parameters.SlaveAsset,
                FeatureRequest = _synchronizationFeature,
            }, this);
        }

        /// <summary>
        /// Both the master and slave set steps land here, and each one stores its own feature for
        /// the upload step that follows.
        /// </summary>
        void SetSynchronizationUseCase.ICallback.OnSetSynchronizationSuccess(SensorFeatureRequest speedSyncFeature)
        {
            _synchronizationFeature = speedSyncFeature;
            _synchronizationFlow.Next();
        }

        /// <summary>
        /// A failure does not end the flow directly. The retry dialog decides whether to retry or
        /// fail, and the title marks it as a non-network error.
        /// </summary>
        void SetSynchronizationUseCase.ICallback.OnSetSynchronizationFail(string message)
        {
            ShowRetryDialog("Sync_Title_SettingFail", false, message);
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(System.Collections.Generic.List<SensorFeatureValueRequest> features)
        {
            // Cleared so that a later upload condition cannot pick up a feature that was already
            // sent.
            _synchronizationFeature = null;
            _synchronizationFlow.Next();
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error)
        {
            // Upload failures are flagged as network errors in the retry dialog.
            ShowRetryDialog("Sync_Title_UploadingFail", true, error.Message);
        }

        private async void OnFlowSuccessful()
        {
            await _popup.HideProgressAsync();
            var message = _parameters.Enable ? _localization.GetString("Sync_Enabled") : _localization.GetString("Sync_Disabled");
            await _popup.ShowSuccessMessageAndAutoHideAsync(message);
            _callback?.OnSyncMasterSlaveSuccess();
        }

        private async void OnFlowFailed(string errorMessage)
        {
            if (errorMessage != null)
            {
                // The failing step is identified by the current task's key. For example, a failure
                // inside SetSyncForSlaveSensor gives the localized "Sync_SecondarySettingFail"
                // text followed by the error detail. Failures in any other step use
                // "Sync_DefaultFail".
                errorMessage = (_synchronizationFlow.CurrentTask.Key) switch
                {
                    "UpdateMasterSensorFeatures" => BuildMessage("Sync_PrimaryUploadFail", errorMessage),
                    "SetSyncForSlaveSensor" => BuildMessage("Sync_SecondarySettingFail", errorMessage),
                    "UpdateSlaveSensorFeatures" => BuildMessage("Sync_SecondaryUploadFail", errorMessage),
                    _ => BuildMessage("Sync_DefaultFail", errorMessage)
                };

                await _popup.ShowMessageAsync(_localization.GetString("Text_Error"), errorMessage);
            }

            // The callback gets the composed message, or null when the user cancelled the disable
            // confirmation.
            _callback?.OnSyncMasterSlaveFail(errorMessage);
        }

        private string BuildMessage(string messageKey, string detail)
        {
            // The result is the localized message, a blank line, then the localized error label
            // and the detail in single quotes, for example: "<message>\n\n<Error>: 'timeout'".
            return _localization.GetString(messageKey) + "\n\n" + _localization.GetString("Text_Error") + ": '" + detail + "'";
        }

        private void ShowRetryDialog(string titleKey, bool networkError, string errorMessage)
        {
            // The sensor type shown in the retry dialog is always taken from the slave asset, even
            // for failures in the master steps.
            var sensorType = ((AssetSensorResponse)_parameters.SlaveAsset).SensorTypeKey;
            _synchronizationFlow.ShowRetryDialog(_popup, _localization, titleKey, networkError, sensorType, errorMessage);
        }

        public class Parameter
        {
            /// <summary>
            /// True enables synchronization and false disables it. This value also chooses the
            /// success text and decides whether the warning popup is shown.
            /// </summary>
            public bool Enable { get; set; }
            /// <summary>
            /// Optional. When null, the master is found through the slave asset's master identifier
            /// feature.
            /// </summary>
            public string MasterSensorIdentifier { get; set; }
            public AssetExtendedResponse SlaveAsset { get; set; }
        }

        public interface ICallback
        {
            void OnSyncMasterSlaveSuccess();
            void OnSyncMasterSlaveFail(string message);
        }
    }
}
