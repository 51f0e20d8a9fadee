/*
 * Commissions a sensor as an asset by running a fixed chain of steps through a Flow: a nameplate
 * write, a commissioning-settings write, a sensor feature upload, a backend commission call, a
 * picture upload, a firmware download and a disconnect, several of them gated by ExecuteIf
 * conditions. Each step starts an asynchronous operation and moves the flow on by calling
 * _flow.Next(), either directly or from one of the sub-use-case callbacks this class implements,
 * while failures go to the flow's retry dialog. The steps share _parameters, which they change
 * along the way (DeviceID, Sensor.Features, FeatureRequests), and _asset, which is set by the
 * nameplate callback or the backend call and later read for pictures, firmware, local storage and
 * navigation. OnSuccess stores the asset locally and offers the dashboard; OnFail shows any error
 * and returns to the asset list; both then notify the optional caller callback.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.Network.Mapping;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteCommissioningSettings;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Implements the callback interfaces of the four sub-use-cases so it can pass itself as their
    /// callback and resume its own flow from their results.
    /// </summary>
    public class AddAssetUseCase : IUseCase<AddAssetUseCase.Parameter, AddAssetUseCase.ICallback>, WriteNameplateUseCase.ICallback, AddFeatureUseCase.ICallback, AddPictureForAssetUseCase.ICallback, WriteCommissioningSettingsUseCase.ICallback
    {
        private readonly INavigationManager _navigation;
        private readonly IApiInvoker _apiInvoker;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly AssetRepository _assetRepository;
        private readonly WriteNameplateUseCase _writeNameplateUseCase;
        private readonly AddPictureForAssetUseCase _addPictureUseCase;
        private readonly AddFeatureUseCase _addFeatureUseCase;
        private readonly DownloadFirmwareUseCase _downloadFirmwareUseCase;
        private readonly WriteCommissioningSettingsUseCase _writeCommissioningSettingsUseCase;
        /// <summary>
        /// Replaced on every ExecuteAsync call; every callback advances or retries this instance.
        /// </summary>
        private Flow _flow;
        /// <summary>
        /// Set either by OnWriteNameplateAssetCreated or by a successful backend commission call,
        /// and read by the picture, firmware and completion steps.
        /// </summary>
        private AssetExtendedResponse _asset;
        private Parameter _parameters;
        private ICallback _callback;

        public AddAssetUseCase(
            INavigationManager navigation,
            IApiInvoker apiInvoker,
            IPopupManager popup,
            ILocalization localization,
            WriteNameplateUseCase writeNameplateUseCase,
            AddPictureForAssetUseCase addPictureForAssetUseCase,
            AddFeatureUseCase addFeatureUseCase,
            DownloadFirmwareUseCase downloadFirmwareUseCase,
            AssetRepository assetRepository,
            WriteCommissioningSettingsUseCase writeCommissioningSettingsUseCase
        )
        {
            _navigation = navigation;
            _apiInvoker = apiInvoker;
            _popup = popup;
            _localization = localization;
            _writeNameplateUseCase = writeNameplateUseCase;
            _addPictureUseCase = addPictureForAssetUseCase;
            _addFeatureUseCase = addFeatureUseCase;
            _downloadFirmwareUseCase = downloadFirmwareUseCase;
            _writeCommissioningSettingsUseCase = writeCommissioningSettingsUseCase;
            _assetRepository = assetRepository;
        }

        /// <summary>
        /// Returns an already completed task as soon as the flow has started, so awaiting it does
        /// not wait for commissioning; the outcome is reported through the callback.
        /// </summary>
        public Task ExecuteAsync(Parameter parameters, ICallback callback = null)
        {
            _parameters = parameters;
            _callback = callback;

            // The order matters: the nameplate write can change DeviceID before the feature upload
            // reads it, the feature upload stores Sensor.Features before the backend call sends
            // the request, and pictures and firmware need _asset, which the earlier steps set.
            _flow = Flow.CreateFlow(new[]
            {
                FlowTask.New(WriteNameplate).ExecuteIf(IsWriteNameplateRequired),
                FlowTask.New(WriteCommissioningSettings).ExecuteIf(IsWriteCommissioningSettingsRequiredAsync),
                FlowTask.New(AddSensorFeatures),
                FlowTask.New(AddAssetBackendCall).ExecuteIf(IsAddAssetBackendCallRequired),
                FlowTask.New(AddPictures).ExecuteIf(IsAddPicturesRequired).Optional(),
                FlowTask.New(DownloadFirmwareFile).Optional(),
                FlowTask.New(Disconnect).RunEvenIfFlowFails()
            });
            _flow.Start(OnSuccess, OnFail);

            return Task.FromResult(true);
        }

        public void Stop()
        {
            // Nothing to do here for now
        }

        /// <summary>
        /// Requires both nameplate data and support for the request's sensor type;
        /// IsAddAssetBackendCallRequired reuses this check.
        /// </summary>
        private bool IsWriteNameplateRequired()
        {
            return _parameters.NameplateForSensor != null && _writeNameplateUseCase.IsSupported(_parameters.AddAssetRequest.SensorTypeKey);
        }

        /// <summary>
        /// Popups and automatic connection closing are turned off so this flow controls the
        /// progress display and keeps the sensor connection open for the later steps; the
        /// Disconnect step closes it.
        /// </summary>
        private async void WriteNameplate()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_WriteNameplate"), true);

            await _writeNameplateUseCase.ExecuteAsync(new WriteNameplateUseCase.Parameter
            {
                WithoutAsset = GetSensorInformation(),
                Nameplate = _parameters.NameplateForSensor,
                AddAssetRequest = _parameters.AddAssetRequest,
                ShowPopups = false,
                AutoConnectionClose = false
            }, this);
        }

        /// <summary>
        /// When a new identifier comes back, the ChannelConfiguration feature request and DeviceID
        /// are updated before moving on, so GetSensorInformation and the feature upload use the new
        /// identifier.
        /// </summary>
        void WriteNameplateUseCase.ICallback.OnWriteNameplateSuccess(string sensorIdentifier)
        {
            if (sensorIdentifier != null)
            {
                UpdateChannelConfigurationSensorFeature(sensorIdentifier);
                _parameters.AddAssetRequest.DeviceID = sensorIdentifier;
            }
            _flow.Next();
        }

        /// <summary>
        /// Hands the failure to the flow's retry dialog with the network-error flag off; the flow
        /// does not advance from here.
        /// </summary>
        void WriteNameplateUseCase.ICallback.OnWriteNameplateFail(string message)
        {
            ShowRetryDialog("Dialog_Title_Retry_Write_Nameplate", false, message);
        }

        /// <summary>
        /// Stores the asset the nameplate write created; when the backend call is skipped, this is
        /// the only place _asset gets a value.
        /// </summary>
        void WriteNameplateUseCase.ICallback.OnWriteNameplateAssetCreated(AssetExtendedResponse asset)
        {
            _asset = asset;
        }

        /// <summary>
        /// Uses the same data source as the support check below, so the settings written match what
        /// was checked.
        /// </summary>
        private async void WriteCommissioningSettings()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_WritingCommissioningSettings"), true);

            await _writeCommissioningSettingsUseCase.ExecuteAsync(new WriteCommissioningSettingsUseCase.Parameter
            {
                WithoutAsset = GetSensorInformation(),
                SettingsDataSource = new Domain.Sensors.Contracts.Jobs.WriteCommissioningSettings.Parameter.DataSource
                {
                    Asset = _parameters.AddAssetRequest,
                    SensorProperties = _parameters.SensorResponse?.Properties
                },
                AutoConnectionClose = false,
                ShowPopups = false
            }, this);
        }

        private async Task<bool> IsWriteCommissioningSettingsRequiredAsync()
        {
            return await _writeCommissioningSettingsUseCase.IsSupportedAsync(_parameters.AddAssetRequest.SensorTypeKey,
                _parameters.AddAssetRequest.FirmwareVersion,
                new Domain.Sensors.Contracts.Jobs.WriteCommissioningSettings.Parameter.DataSource
                {
                    Asset = _parameters.AddAssetRequest,
                    SensorProperties = _parameters.SensorResponse?.Properties
                },
                true);
        }

        /// <summary>
        /// Merges the feature request from the written settings into FeatureRequests before the
        /// feature upload step, which reads that collection.
        /// </summary>
        void WriteCommissioningSettingsUseCase.ICallback.OnWriteCommissioningSettingsSuccess(Result result)
        {
            AddSensorFeature(result.FeatureRequest);
            _flow.Next();
        }

        void WriteCommissioningSettingsUseCase.ICallback.OnWriteCommissioningSettingsFail(string error)
        {
            ShowRetryDialog("Dialog_Title_Retry_WritingCommissioningSettings", false, error);
        }

        /// <summary>
        /// The progress popup is shown even when nothing is uploaded; with no feature requests the
        /// flow moves on at once.
        /// </summary>
        private async void AddSensorFeatures()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_Uploading"), true);

            if (_parameters.FeatureRequests?.Any() == true)
            {
                // Flattens every request's features into one request; for example, two requests
                // with 2 and 3 features become a single request with 5.
                var featureRequest = new SensorFeatureRequest
                {
                    UniqueId = _parameters.AddAssetRequest.UniqueID,
                    SensorIdentifier = _parameters.AddAssetRequest.DeviceID,
                    Features = _parameters.FeatureRequests.SelectMany(p => p.Features).ToList()
                };

                await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters { WithoutAsset = GetSensorInformation(), FeatureRequest = featureRequest }, this);
            }
            else
            {
                _flow.Next();
            }
        }

        /// <summary>
        /// Stores the returned feature values on the asset request, so the backend commission call
        /// sends them.
        /// </summary>
        void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(List<SensorFeatureValueRequest> features)
        {
            _parameters.AddAssetRequest.Sensor.Features = features;
            _flow.Next();
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error)
        {
            ShowRetryDialog("Dialog_Title_Retry_Upload_Failed", true, error.Message);
        }

        /// <summary>
        /// The backend call is skipped only when the nameplate step runs and the nameplate use case
        /// supports the add-asset request for this sensor type.
        /// </summary>
        private bool IsAddAssetBackendCallRequired()
        {
            return !IsWriteNameplateRequired() || !_writeNameplateUseCase.IsAddAssetRequestSupported(_parameters.AddAssetRequest.SensorTypeKey);
        }

        private async void AddAssetBackendCall()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_Uploading"), true);

            // A supplied UnmonitoredAsset switches the backend call to unmonitored commissioning.
            var isUnmonitoredCommissioning = _parameters.UnmonitoredAsset != null;
            await _apiInvoker.InvokeAsync(AssetApi.CommissionAsset(_parameters.AddAssetRequest, _parameters.AddAssetRequest.PlantUniqueID, isUnmonitoredCommissioning, _parameters.ResetSensor)
                .OnSuccess((AssetExtendedResponse assetResponse) =>
                {
                    // With an unmonitored asset the existing object is kept as _asset and the
                    // response is mapped into it, so holders of that object see the new values.
                    _asset = _parameters.UnmonitoredAsset ?? assetResponse;

                    // The group comparison is taken before the mapping below, which may overwrite
                    // the unmonitored asset's fields.
                    var isGroupingChanged = _parameters.UnmonitoredAsset != null &&
                      assetResponse.AssetGroupID != _parameters.UnmonitoredAsset.AssetGroupID;

                    if (_parameters.UnmonitoredAsset != null)
                        DtoMapper.Map(assetResponse, _parameters.UnmonitoredAsset);

                    if (isGroupingChanged)
                        MessagingUtils.Send(_asset, "TransferAssetDone");

                    _flow.Next();
                })
                .OnFailure(error =>
                {
                    // The error is turned into text by GetErrorMessage and shown with the
                    // network-error flag set.
                    ShowRetryDialog("Dialog_Title_Retry_Upload_Failed", true, GetErrorMessage(error));
                }));
        }

        private bool IsAddPicturesRequired()
        {
            return _parameters.PictureRequests?.Any() == true;
        }

        private async void AddPictures()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_UploadPicture"), true);

            // Each picture request gets the commissioned asset before upload, so this step must
            // run after _asset is set.
            _parameters.PictureRequests.Foreach(p => p.Asset = _asset);

            await _addPictureUseCase.ExecuteAsync(_parameters.PictureRequests, this);
        }

        void AddPictureForAssetUseCase.ICallback.OnPictureAddSuccess()
        {
            _flow.Next();
        }

        void AddPictureForAssetUseCase.ICallback.OnPictureAddFail()
        {
            // The failure goes to the retry dialog without an error text.
            ShowRetryDialog("Dialog_Title_Retry_UploadPicture_Failed", false);
        }

        /// <summary>
        /// The flow is neither advanced nor failed here, so it stays at this step until user input
        /// moves it.
        /// </summary>
        void AddPictureForAssetUseCase.ICallback.OnPictureAddFailHandled()
        {
            // even if handled, we will wait the user to click on "Done" button
        }

        /// <summary>
        /// Passes only the asset's own firmware update entry, and the flow advances after the
        /// download call returns, whatever its result.
        /// </summary>
        private async void DownloadFirmwareFile()
        {
            await _downloadFirmwareUseCase.ExecuteAsync(new DownloadFirmwareUseCase.Parameters
            {
                FirmwaresInformation = new[] { _asset.FirmwareUpdate },
                RemoveUnneededFiles = false
            });

            _flow.Next();
        }

        /// <summary>
        /// Stops both sub-use-cases that were started without automatic connection closing, then
        /// advances so the flow can finish.
        /// </summary>
        private void Disconnect()
        {
            _writeNameplateUseCase.Stop();
            _writeCommissioningSettingsUseCase.Stop();

            _flow.Next();
        }

        /// <summary>
        /// The asset is stored locally before any dialog is shown; only a Confirm result on the
        /// Done dialog opens the dashboard, and the caller callback is invoked after the dialog
        /// call.
        /// </summary>
        private async void OnSuccess()
        {
            await _assetRepository.PutAsync(_asset);
            await _popup.HideProgressAsync();

            await _popup.ShowMessageAsync(_localization.GetString("Text_AddAssetSuccess_Title"),
                string.Format(_localization.GetString("Text_AddAssetSuccess_DescriptionOffline"), _asset.AssetName),
                null, _localization.GetString("Button_Done"),
                result =>
                {
                    if (result == DialogResult.Confirm)
                        GoAssetDashboardPage(_asset);
                });

            _callback?.OnAddAssetSuccess(_asset);
        }

        /// <summary>
        /// With a message, the home navigation happens when the dialog is dismissed; with none, it
        /// happens at once. The caller is notified in both cases.
        /// </summary>
        private async void OnFail(object errorMessage)
        {
            await _popup.HideProgressAsync();

            if (errorMessage != null)
            {
                await _popup.ShowMessageAsync(_localization.GetString("Text_Error"), errorMessage.ToString(), null, null,
                    _ => { ReturnHomePage(); });
            }
            else
            {
                ReturnHomePage();
            }

            _callback?.OnAddAssetError();
        }

        private void ReturnHomePage()
        {
            _navigation.ReturnPageAsync<IAssetListPage>(true);
        }

        /// <summary>
        /// Opens the dashboard on the operational parameter card, then calls ReturnPageAsync for
        /// the asset list with false; a null asset returns home instead.
        /// </summary>
        private async void GoAssetDashboardPage(AssetExtendedResponse asset)
        {
            await _popup.ShowProgressAsync(null, true);
            if (asset != null)
            {
                await _navigation.GoPageAsync<IAssetDashboardPage>(new AssetDashboardParameters(asset, DashboardCardType.OperationalParameter), null, false);

                await _navigation.ReturnPageAsync<IAssetListPage>(false);
            }
            else
            {
                ReturnHomePage();
            }

            await _popup.HideProgressAsync();
        }

        private void ShowRetryDialog(string titleKey, bool networkError, string errorMessage = null)
        {
            // Every step failure passes through here, so the flow's retry dialog always gets the
            // current sensor type key.
            _flow.ShowRetryDialog(_popup, _localization, titleKey, networkError, _parameters.AddAssetRequest.SensorTypeKey, errorMessage);
        }

        /// <summary>
        /// AlreadyAssigned and NotFound map to localized texts, ValidationError shows the server's
        /// own message, and any other code or a null error gives the common error text.
        /// </summary>
        private string GetErrorMessage(ApiError apiError)
        {
            if (apiError != null)
            {
                switch (apiError.ErrorCode)
                {
                    case ApiErrorCode.AlreadyAssigned:
                        return _localization.GetString("Error_SensorAlreadyAssigned");
                    case ApiErrorCode.NotFound:
                        return _localization.GetString("Error_SensorNotFound");
                    case ApiErrorCode.ValidationError:
                        return apiError.Message;
                }
            }

            return _localization.GetString("Error_Common");
        }

        /// <summary>
        /// Built fresh on each call from the current request, so a DeviceID changed by the
        /// nameplate write shows up in later steps.
        /// </summary>
        private SensorInformation GetSensorInformation()
        {
            return new SensorInformation
            {
                DeviceID = _parameters.AddAssetRequest.DeviceID,
                SensorTypeKey = _parameters.AddAssetRequest.SensorTypeKey,
                AuthenticationID = _parameters.AddAssetRequest.AuthenticationID,
                FirmwareVersion = _parameters.AddAssetRequest.FirmwareVersion,
            };
        }

        /// <summary>
        /// Older entries with the same feature key are removed before the new request is added; for
        /// example, requests holding A and B plus a new request with B and C end up as A, plus the
        /// new B and C. Null entries in the new request are ignored when comparing.
        /// </summary>
        private void AddSensorFeature(SensorFeatureRequest newFeature)
        {
            if(newFeature != null)
            {
                var newValues = newFeature.Features.Where(p => p != null);

                _parameters.FeatureRequests.Foreach(fr => fr.Features.Remove(oldVal => newValues.Any(newVal => oldVal.FeatureKey == newVal.FeatureKey)));
                _parameters.FeatureRequests.Add(newFeature);
            }
        }

        private void UpdateChannelConfigurationSensorFeature(string sensorIdentifier)
        {
            // Only the first request holding a ChannelConfiguration feature is updated; without
            // one, nothing changes.
            var sensorFeature = _parameters.FeatureRequests.FirstOrDefault(p => p.Features.Any(x => x.FeatureKey == "ChannelConfiguration"));

            if (sensorFeature != null)
            {
	            sensorFeature.SensorIdentifier = sensorIdentifier;
	            // The sensor type is stored as its integer value.
	            sensorFeature.SensorTypeId = (int)_parameters.AddAssetRequest.SensorType;
            }
        }

        /// <summary>
        /// Input for one commissioning run; several steps change its contents during the run.
        /// </summary>
        public class Parameter
        {
            public AssetExtendedResponse AddAssetRequest { get; set; }

            public AssetExtendedResponse UnmonitoredAsset { get; set; }

            public ICollection<AddPictureForAssetUseCase.Parameter> PictureRequests { get; set; }

            public ICollection<SensorFeatureRequest> FeatureRequests { get; set; }

            public NameplateData NameplateForSensor { get; set; }

            public bool ResetSensor { get; set; }

            public SensorResponse SensorResponse { get; set; }

            /// <summary>
            /// The collections start empty so the Any checks and the Add in AddSensorFeature work
            /// without a null check.
            /// </summary>
            public Parameter()
            {
                PictureRequests = new List<AddPictureForAssetUseCase.Parameter>();
                FeatureRequests = new List<SensorFeatureRequest>();
            }
        }

        /// <summary>
        /// Reports the final outcome of a run; success passes the asset that was stored locally.
        /// </summary>
        public interface ICallback
        {
            void OnAddAssetSuccess(AssetExtendedResponse response);
            void OnAddAssetError();
        }
    }
}
