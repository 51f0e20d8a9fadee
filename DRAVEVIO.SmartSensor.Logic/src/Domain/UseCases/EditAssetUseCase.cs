/*
 * Edits an asset by running a fixed sequence of steps through a Flow. The steps are: write a
 * nameplate to the sensor, add affected sensor features, call the backend edit, write
 * commissioning settings, download firmware, then disconnect. Each step method advances the flow
 * itself with _flow.Next() or _flow.Fail(...), often from the callbacks of the nested use cases
 * this class implements. Failed sensor writes open a retry dialog instead of failing at once. The
 * flow's end reports to the caller's ICallback with the updated asset or an error text, while
 * ExecuteAsync returns as soon as the flow starts.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Mapping;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.Utils;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using static DRAVEVIO.SmartSensor.Logic.Utils.FlowExtensions;
using static DRAVEVIO.SmartSensor.Logic.Contracts.DependencyManager;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteCommissioningSettings;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteCommissioningSettings.Parameter;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class EditAssetUseCase : IUseCase<EditAssetUseCase.Parameters, EditAssetUseCase.ICallback>,
        WriteNameplateUseCase.ICallback, WriteCommissioningSettingsUseCase.ICallback, AddFeatureUseCase.ICallback
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly AssetRepository _assetRepo;
        private readonly WriteNameplateUseCase _writeNameplateUseCase;
        private readonly DownloadFirmwareUseCase _downloadFirmwareUseCase;
        private readonly WriteCommissioningSettingsUseCase _writeCommissioningSettingsUseCase;
        private readonly AddFeatureUseCase _addFeatureUseCase;

        /// <summary>
        /// These fields are replaced on each ExecuteAsync call and read by every step and callback
        /// of the running flow.
        /// </summary>
        private Parameters _parameters;

        private ICallback _callback;
        private Flow _flow;

        public EditAssetUseCase(IApiInvoker apiInvoker, IPopupManager popup, ILocalization localization,
            WriteNameplateUseCase writeNameplateUseCase, DownloadFirmwareUseCase downloadFirmwareUseCase,
            WriteCommissioningSettingsUseCase writeCommissioningSettingsUseCase,
            AddFeatureUseCase addFeatureUseCase, AssetRepository assetRepository)
        {
            _apiInvoker = apiInvoker;
            _popup = popup;
            _localization = localization;
            _writeNameplateUseCase = writeNameplateUseCase;
            _downloadFirmwareUseCase = downloadFirmwareUseCase;
            _writeCommissioningSettingsUseCase = writeCommissioningSettingsUseCase;
            _addFeatureUseCase = addFeatureUseCase;
            _assetRepo = assetRepository;
        }

        public Task ExecuteAsync(Parameters parameters, ICallback callback = null)
        {
            _parameters = parameters;
            _callback = callback;

            // Order matters. The backend-call condition depends on the nameplate condition, and
            // the commissioning step runs after EditAssetBackendCall has copied the backend
            // response into Asset.
            _flow = Flow.CreateFlow(
                FlowTask.New(WriteNameplate).ExecuteIf(IsWriteNameplateRequired),
                FlowTask.New(AddAffectedSensorFeatures),
                FlowTask.New(EditAssetBackendCall).ExecuteIf(IsEditAssetBackendCallRequired),
                FlowTask.New(WriteCommissioningSettings).ExecuteIf(IsWriteCommissioningSettingsRequiredAsync).Optional(),
                FlowTask.New(DownloadFirmwareFile).Optional(),
                FlowTask.New(Disconnect).RunEvenIfFlowFails());
            _flow.Start(OnSuccess, OnFail);

            // Returns a completed task right away; the outcome arrives only through the callback.
            return Task.FromResult(true);
        }

        public void Stop() { }

        private bool IsWriteNameplateRequired()
        {
            // Needs both nameplate data from the caller and nameplate support for this sensor
            // type.
            return _parameters.NameplateForSensor != null && _writeNameplateUseCase.IsSupported(_parameters.Asset.SensorTypeKey);
        }

        private async void WriteNameplate()
        {
            // AutoConnectionClose is false so the connection can stay open for later steps;
            // Disconnect stops this use case at the end.
            await _writeNameplateUseCase.ExecuteAsync(
                new WriteNameplateUseCase.Parameter()
                {
                    Asset = _parameters.Asset,
                    Nameplate = _parameters.NameplateForSensor,
                    ShowPopups = false,
                    AutoConnectionClose = false
                },
                this);
        }

        void WriteNameplateUseCase.ICallback.OnWriteNameplateSuccess(string sensorIdentifier)
        {
            _flow.Next();
        }

        void WriteNameplateUseCase.ICallback.OnWriteNameplateFail(string message)
        {
            // A failure shows a retry dialog through FlowExtensions instead of calling _flow.Fail
            // directly.
            ShowRetryDialog("Dialog_Title_Retry_Write_Nameplate", message);
        }

        private async void AddAffectedSensorFeatures()
        {
            ISensorUtils sensorUtils = ResolveKeyed<ISensorUtils>(_parameters.Asset.SensorTypeKey);
            
            // If no utils resolve for the sensor type, or they report no affected features, the
            // step is skipped with _flow.Next().
            if (sensorUtils?.GetAffectedSensorFeaturesByEditAsset(_parameters.Asset, _parameters.EditRequest) is { } features) {
                await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters()
                {
                    Asset = _parameters.Asset,
                    FeatureRequest = features
                },
                this);
            }
            else
            {
                _flow.Next();
            }
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(List<SensorFeatureValueRequest> features)
        {
            _flow.Next();
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error)
        {
            // A null error gives Fail(null), which OnFail replaces with the Error_Common text.
            _flow.Fail(error?.Message);
        }

        private bool IsEditAssetBackendCallRequired()
        {
            // The backend edit is skipped only when the nameplate is written and the writer
            // supports the add-asset request for this sensor type. For example, with a nameplate
            // and both supports true, the result is false.
            return !IsWriteNameplateRequired() || !_writeNameplateUseCase.IsAddAssetRequestSupported(_parameters.Asset.SensorTypeKey);
        }

        private async void EditAssetBackendCall()
        {
            await _apiInvoker.InvokeAsync<AssetExtendedResponse>(AssetApi.EditAsset(_parameters.Asset, _parameters.EditRequest)
                .OnSuccess(async (AssetExtendedResponse assetResponse) =>
                {
                    // Copies the response into the existing Asset object so that the caller and
                    // later steps see the backend values, then saves it locally before advancing.
                    DtoMapper.Map<AssetExtendedResponse, AssetExtendedResponse>(assetResponse, _parameters.Asset);
                    await _assetRepo.PutAsync(_parameters.Asset);
                    
                    _flow.Next();
                })
                .OnFailure((ApiError apiError) =>
                {
                    _flow.Fail(apiError.Message);
                }));
        }

        private async void WriteCommissioningSettings()
        {
            await _writeCommissioningSettingsUseCase.ExecuteAsync(
                new WriteCommissioningSettingsUseCase.Parameter()
                {
                    Asset = _parameters.Asset,
                    SettingsDataSource = new DataSource()
                    {
                        Asset = _parameters.Asset,
                        SensorProperties = _parameters.Asset?.Sensor?.Properties
                    },
                    AutoConnectionClose = false,
                    ShowPopups = false
                }, this);
        }

        /// <summary>
        /// The support check runs even when the caller's WriteCommissioningSettings flag is false;
        /// both must be true.
        /// </summary>
        private async Task<bool> IsWriteCommissioningSettingsRequiredAsync()
        {
            var isSupported = await _writeCommissioningSettingsUseCase.IsSupportedAsync(
                      _parameters.Asset?.SensorTypeKey,
                      _parameters.Asset.FirmwareVersion,
                      new DataSource() { Asset = _parameters.Asset, SensorProperties = _parameters.Asset?.Sensor?.Properties });
            return _parameters.WriteCommissioningSettings && isSupported;
        }

        void WriteCommissioningSettingsUseCase.ICallback.OnWriteCommissioningSettingsSuccess(Result result)
        {
            _flow.Next();
        }

        void WriteCommissioningSettingsUseCase.ICallback.OnWriteCommissioningSettingsFail(string error)
        {
            ShowRetryDialog("Dialog_Title_Retry_WritingCommissioningSettings", error);
        }

        private async void DownloadFirmwareFile()
        {
            // Passes no callback and calls Next as soon as the call is awaited, so the download
            // result never stops the flow.
            await _downloadFirmwareUseCase.ExecuteAsync(new DownloadFirmwareUseCase.Parameters()
                {
                    FirmwaresInformation = new[] { _parameters.Asset.FirmwareUpdate },
                    RemoveUnneededFiles = false
                },
                null);
            _flow.Next();
        }

        private void Disconnect()
        {
            // Stops the two sensor use cases started with AutoConnectionClose false, then
            // advances.
            _writeNameplateUseCase.Stop();
            _writeCommissioningSettingsUseCase.Stop();
            _flow.Next();
        }

        private void OnSuccess()
        {
            _callback?.OnEditAssetSuccess(_parameters.Asset);
        }

        private void OnFail(object failReason)
        {
            // A fail reason that is not a string, or is null or empty, becomes the localized
            // Error_Common text.
            if (string.IsNullOrEmpty(failReason as string))
                failReason = _localization.GetString("Error_Common");

            _callback?.OnEditAssetError(failReason as string);
        }

        private void ShowRetryDialog(string titleKey, string errorMessage)
        {
            _flow.ShowRetryDialog(_popup, _localization, titleKey, false, _parameters.Asset.SensorTypeKey, errorMessage);
        }

        public class Parameters
        {
            public AssetExtendedResponse Asset { get; set; }
            public EditAssetRequest EditRequest { get; set; }
            public NameplateData NameplateForSensor { get; set; }
            public bool WriteCommissioningSettings { get; set; }
        }

        /// <summary>
        /// The callback may be null, in which case both results are dropped.
        /// </summary>
        public interface ICallback
        {
            void OnEditAssetSuccess(AssetExtendedResponse response);
            void OnEditAssetError(string error);
        }
    }
}
