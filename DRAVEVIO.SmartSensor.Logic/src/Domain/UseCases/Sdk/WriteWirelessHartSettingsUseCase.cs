/*
 * The class acts as the callback for both the SDK job and AddFeatureUseCase. A successful job end
 * starts AddFeatureUseCase with the asset's ids and the WirelessHART features from the parameters.
 * That use case's success or error callback then produces the final result. The isNetworkError
 * flag passed to the caller is false for failures before or during the sensor write, and true when
 * storing the features fails.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteWirelessHartSettings;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
    /// <summary>
    /// Writes WirelessHART settings to the sensor, then stores the matching features on the server;
    /// success is reported only after both steps, or after the sensor step when there is no asset.
    /// </summary>
    public class WriteWirelessHartSettingsUseCase : SdkBaseUseCase<ISdkJob, WriteWirelessHartSettingsUseCase.Parameter, WriteWirelessHartSettingsUseCase.ICallback>,
        Domain.Sensors.Contracts.Jobs.WriteWirelessHartSettings.ICallback, AddFeatureUseCase.ICallback
    {
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly AddFeatureUseCase _addFeatureUseCase;

        public WriteWirelessHartSettingsUseCase(IPopupManager popup, ILocalization localization, AddFeatureUseCase addFeatureUseCase)
        {
            _popup = popup;
            _localization = localization;
            _addFeatureUseCase = addFeatureUseCase;
        }

        protected override async Task ExecuteUseCaseAsync()
        {
            await ExecuteSdkJobAsync();
        }

        protected override void OnFail(string error)
        {
            // The error text is dropped; the caller only learns that the failure did not come from
            // the server step.
            Callback?.OnWriteWHSettingsFail(false);
        }

        async void Sensors.Contracts.Jobs.WriteWirelessHartSettings.ICallback.OnJobEnd(bool isSuccessful, string message)
        {
            // Because this handler is async void, the job's caller does not wait for the feature
            // upload to finish.
            if (isSuccessful)
                await AddWHSensorFeaturesAsync();
            else
                Callback?.OnWriteWHSettingsFail(false);
        }

        private async Task AddWHSensorFeaturesAsync()
        {
            if (Parameters.Asset != null)
            {
                // This instance is passed as the callback, so the outcome arrives in
                // OnAddSensorFeatureSuccess or OnAddSensorFeatureError.
                await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters
                {
                    Asset = Parameters.Asset,
                    FeatureRequest = new Common.DataModels.Requests.SensorFeatureRequest
                    {
                        UniqueId = Parameters.Asset.UniqueID,
                        SensorIdentifier = Parameters.Asset.DeviceID,
                        Features = Parameters.WHSensorFeatures
                    }
                }, this);
            }
            else
            {
                // With no asset there is nothing to store on the server, so success is reported
                // right after the sensor write.
                Callback?.OnWriteWHSettingsSuccess();
            }
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(System.Collections.Generic.List<Common.DataModels.Requests.SensorFeatureValueRequest> features)
        {
            // The returned feature list is not used; only the fact of success is reported.
            Callback?.OnWriteWHSettingsSuccess();
        }

        async void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error)
        {
            // The error popup appears only when ShowPopups is set and the error has a message; the
            // caller is notified either way.
            if (Parameters.ShowPopups && !string.IsNullOrEmpty(error?.Message))
                await _popup.ShowMessageAsync(_localization.GetString("Text_Error"), error.Message);
            // True marks the failure as coming from the server step, after the sensor has already
            // received the settings.
            Callback?.OnWriteWHSettingsFail(true);
        }

        public class Parameter : Sensors.Contracts.Jobs.WriteWirelessHartSettings.Parameter
        {
        }

        public interface ICallback
        {
            void OnWriteWHSettingsFail(bool isNetworkError);
            void OnWriteWHSettingsSuccess();
        }
    }
}
