/*
 * Runs the decommission-or-delete dialog for one asset and then carries out the user's choice.
 * ExecuteAsync first checks whether a factory reset is supported. It then shows the popup with
 * localized delete reasons and stores the confirmed answers in fields. If the user asked for a
 * sensor reset, the reset runs first and the work continues from OnResetSensorSuccess. Otherwise a
 * passkey warning may be shown before continuing. Both paths end in
 * DecommissionOrDeleteAssetAsync, which calls the backend only when the asset has a nonzero
 * AssetID. It then deletes the local row or marks it unmonitored, and finally shows a message and
 * navigates back.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ResetSensorData;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using static DRAVEVIO.SmartSensor.Logic.Contracts.DependencyManager;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.Utils.Log;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class DecommissionAssetUseCase : IUseCase<DecommissionAssetUseCase.Parameter>, ResetSensorDataUseCase.ICallback
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly INavigationManager _navigation;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly AssetRepository _assetRepo;
        private readonly ResetSensorDataUseCase _resetSensorUseCase;

        /// <summary>
        /// Set by ExecuteAsync and read by every later step, including the reset callbacks, so
        /// ExecuteAsync must run before any private step.
        /// </summary>
        private Parameter _parameter;
        /// <summary>
        /// These four popup answers are stored only on Confirm and are read later by the reset
        /// success path and by the delete request.
        /// </summary>
        private bool _resetSensor;
        private bool _deleteAsset;
        private int _deleteReasonId;
        private string _comment;

        public DecommissionAssetUseCase(IApiInvoker apiInvoker, INavigationManager navigation, IPopupManager popup, 
            ILocalization localization, ResetSensorDataUseCase resetSensorDataUseCase, AssetRepository assetRepository)
        {
            _apiInvoker = apiInvoker;
            _navigation = navigation;
            _popup = popup;
            _localization = localization;
            _resetSensorUseCase = resetSensorDataUseCase;
            _assetRepo = assetRepository;
        }

        public async Task ExecuteAsync(Parameter parameter)
        {
            // Must be set before CreateDeleteReasons, because GetLocalizedReason reads
            // _parameter.Asset.AssetType.
            _parameter = parameter;

            var deleteReasons = CreateDeleteReasons();

            // Asks the reset use case about FactoryReset for this sensor type and firmware
            // version, and passes the answer to the popup.
            bool isFactoryResetSupported = await _resetSensorUseCase.IsSupportedAsync(parameter.Asset.SensorTypeKey, ResetType.FactoryReset, parameter.Asset.FirmwareVersion);

            await _popup.ShowDecommissionAssetPopupAsync(
                parameter.Asset.AssetName, isFactoryResetSupported, deleteReasons,
                (result, comment, reasonId, resetSensor, deleteAsset) =>
                {
                    // Any result other than Confirm stores nothing and ends the use case.
                    if (result == DialogResult.Confirm)
                    {
                        _comment = comment;
                        _deleteReasonId = reasonId;
                        _resetSensor = resetSensor;
                        _deleteAsset = deleteAsset;

                        // With a reset requested, the passkey warning is skipped, and decommission
                        // or delete continues only if the reset reports success.
                        if (_resetSensor)
                        {
                            ResetSensor();
                        }
                        else
                        {
                            ShowPasskeyWarningPopup();
                        }
                    }
                });
        }

        public void Stop() { }

        /// <summary>
        /// This is async void, so the popup callback does not wait on it. The progress popup opened
        /// here stays up until a success or failure handler hides it. ShowPopups is false so that
        /// this class shows its own messages, and passing this routes the reset result to the
        /// ICallback methods below.
        /// </summary>
        private async void ResetSensor()
        {
            await _popup.ShowProgressAsync();

            await _resetSensorUseCase.ExecuteAsync(
                new ResetSensorDataUseCase.Parameter()
                {
                    Asset = _parameter.Asset,
                    ShowPopups = false
                },
                this);
        }

        async void ResetSensorDataUseCase.ICallback.OnResetSensorSuccess()
        {
            // The reset's progress popup is still showing at this point. The delete and
            // decommission paths show progress again and hide it in their own handlers.
            await DecommissionOrDeleteAssetAsync();
        }

        async void ResetSensorDataUseCase.ICallback.OnResetSensorFail(string message)
        {
            await _popup.HideProgressAsync();
            
            // The asset is left unchanged. A null message from the reset falls back to the generic
            // localized reset-failure text.
            await _popup.ShowMessageAsync(message ?? _localization.GetString("Text_ResetFail"));
        }

        private async void ShowPasskeyWarningPopup()
        {
            // A warning is shown only for an asset with an AuthenticationID. Its text depends on
            // whether the asset is being deleted or decommissioned, and only Confirm continues, so
            // Cancel leaves the asset untouched.
            if (_parameter.Asset.AuthenticationID != null)
            {
                await _popup.ShowMessageAsync(
                _localization.GetString("Text_Warning"),
                _deleteAsset ? _localization.GetString("Delete_Asset_Passkey_Popup") : _localization.GetString("Decommission_Asset_Passkey_Popup"),
                    _localization.GetString("Text_Cancel"),
                    _localization.GetString("Text_Confirm"),
                 async (result) =>
             {
                 if (result == DialogResult.Confirm)
                     await DecommissionOrDeleteAssetAsync();
             });
            }
            else
            {
                await DecommissionOrDeleteAssetAsync();
            }
            
        }

        private async Task DeleteAssetAsync()
        {
            await _popup.ShowProgressAsync();

            // With an AssetID of 0, only the local repository row is removed and no API call is
            // made.
            if (_parameter.Asset.AssetID == 0)
            {
                await _assetRepo.DeleteAsync(_parameter.Asset);
                await OnDeleteSuccessAsync();
            }
            else
            {
                // Sends the reason id, comment and reset choice from the popup. ResetTimestamp is
                // the current UTC time even when no reset was requested.
                var request = new DeleteAssetRequest()
                {
                    AssetId = _parameter.Asset.AssetID,
                    AssetName = _parameter.Asset.AssetName,
                    ReasonID = _deleteReasonId,
                    Comment = _comment,
                    ResetSensor = _resetSensor,
                    ResetTimestamp = DateTime.UtcNow
                };

                // The local row is deleted only after the backend reports success. On failure the
                // local asset stays and an error message is shown.
                await _apiInvoker.InvokeAsync<bool>(Common.Network.Apis.AssetApi.DeleteAsset(request)
                    .OnSuccess(async (bool response) =>
                    {
                        await _assetRepo.DeleteAsync(_parameter.Asset);
                        await OnDeleteSuccessAsync();
                    })
                    .OnFailure(async (ApiError apiError) =>
                    {
                        await OnDeleteFailAsync();
                    }));
            }
        }

        private async Task OnDeleteSuccessAsync()
        {
            await _popup.HideProgressAsync();

            // Navigates back once the auto-hiding success message completes.
            await _popup.ShowSuccessMessageAndAutoHideAsync(
                _localization.GetString("Text_DeleteAssetSuccess"),
                async () =>
                {
                    await _navigation.GoBackAsync();
                });
        }

        private async Task OnDeleteFailAsync()
        {
            await _popup.HideProgressAsync();

            await _popup.ShowMessageAsync(_localization.GetString("Text_DeleteFail"));
        }

        private async Task DecommissionAssetAsync()
        {
            await _popup.ShowProgressAsync();

            // As with delete, an AssetID of 0 is only updated locally, without a backend call.
            if (_parameter.Asset.AssetID == 0)
            {
                await UpdateAssetAsUnmonitoredAsync();
                await OnDecommissionAssetSuccessAsync();
            }
            else
            {
                // Sends the whole asset. The local record is marked unmonitored only after the
                // backend call succeeds.
                await _apiInvoker.InvokeAsync<bool>(Common.Network.Apis.AssetApi.DecommissionAsset(_parameter.Asset)
                    .OnSuccess(async (bool response) =>
                    {
                        await UpdateAssetAsUnmonitoredAsync();
                        await OnDecommissionAssetSuccessAsync();
                    })
                    .OnFailure(async (ApiError apiError) =>
                    {
                        await OnDecommissionAssetFailAsync();
                    }));
            }
        }

        private async Task OnDecommissionAssetSuccessAsync()
        {
            await _popup.HideProgressAsync();

            await _popup.ShowSuccessMessageAndAutoHideAsync(
                _localization.GetString("Text_DecommissionAssetSuccess"),
                async () =>
                {
                    await _navigation.GoBackAsync();
                });
        }

        private async Task OnDecommissionAssetFailAsync()
        {
            await _popup.HideProgressAsync();

            await _popup.ShowMessageAsync(_localization.GetString("Text_DecommissionAssetFail"));
        }

        private async Task DecommissionOrDeleteAssetAsync()
        {
            if (_deleteAsset)
                await DeleteAssetAsync();
            else
                await DecommissionAssetAsync();
        }

        private async Task UpdateAssetAsUnmonitoredAsync()
        {
            // Decommissioning keeps the asset but clears IsMonitored and DeviceID on the caller's
            // own object, then saves it with PutAsync.
            _parameter.Asset.IsMonitored = false;
            _parameter.Asset.DeviceID = null;

            await _assetRepo.PutAsync(_parameter.Asset);
        }

        private IEnumerable<MenuItemModel> CreateDeleteReasons()
        {
            // Each item's integer id is the enum value, which comes back from the popup as
            // reasonId and is sent as DeleteAssetRequest.ReasonID.
            var menuReasons = new List<MenuItemModel>
            {
                new MenuItemModel(GetLocalizedReason(DeletetionReason.Maintenance), (int)DeletetionReason.Maintenance),
                new MenuItemModel(GetLocalizedReason(DeletetionReason.AssetUpgrade), (int)DeletetionReason.AssetUpgrade),
                new MenuItemModel(GetLocalizedReason(DeletetionReason.BrokenAsset), (int)DeletetionReason.BrokenAsset),
                new MenuItemModel(GetLocalizedReason(DeletetionReason.SensorChange), (int)DeletetionReason.SensorChange),
                new MenuItemModel(GetLocalizedReason(DeletetionReason.Other), (int)DeletetionReason.Other)
            };

            return menuReasons;
        }

        private string GetLocalizedReason(DeletetionReason reasonType)
        {
            // The resource key is built from the enum name, for example Maintenance gives
            // "DeleteReason_Maintenance".
            string reason = _localization.GetString("DeleteReason_" + reasonType.ToString());

            switch (reasonType)
            {
                // The text for these two reasons is used as a format string, and the asset type's
                // name fills its placeholder.
                case DeletetionReason.Maintenance:
                case DeletetionReason.BrokenAsset:
                    return String.Format(reason, _parameter.Asset.AssetType.ToString());
                case DeletetionReason.Other:
                case DeletetionReason.SensorChange:
                case DeletetionReason.AssetUpgrade:
                    return reason;
                // Any other enum value gets an empty label.
                default:
                    return String.Empty;
            }
        }

        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
        }
    }
}
