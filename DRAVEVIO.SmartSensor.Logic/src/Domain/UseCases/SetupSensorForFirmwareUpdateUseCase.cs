/*
 * Finds the firmware update offered for a sensor, downloads its file, and on success opens the
 * firmware update page with the sensor information. The download reports through this class's
 * DownloadFirmwareUseCase.ICallback members, which set _downloaded; ExecuteAsync reads that flag
 * after awaiting the download, so a success reported later than that counts as a failure. Every
 * path ends in exactly one success or fail report to the caller.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.ViewModels;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Gets a sensor ready for a firmware update: its cloud record (the update on offer) and the
    /// firmware file of that update on the phone; then opens the firmware update page.
    /// </summary>
    public class SetupSensorForFirmwareUpdateUseCase : IUseCase<SetupSensorForFirmwareUpdateUseCase.Parameters, SetupSensorForFirmwareUpdateUseCase.ICallback>, DownloadFirmwareUseCase.ICallback
    {
        private readonly GetSensorInfoUseCase _getSensorInfoUseCase;
        private readonly DownloadFirmwareUseCase _downloadFirmwareUseCase;
        private readonly IPopupManager _popup;
        private readonly INavigationManager _navigation;
        private readonly ILocalization _localization;
        private bool _downloaded;

        public SetupSensorForFirmwareUpdateUseCase(GetSensorInfoUseCase getSensorInfoUseCase, DownloadFirmwareUseCase downloadFirmwareUseCase, IPopupManager popup, ILocalization localization, INavigationManager navigation)
        {
            _getSensorInfoUseCase = getSensorInfoUseCase;
            _downloadFirmwareUseCase = downloadFirmwareUseCase;
            _popup = popup;
            _navigation = navigation;
            _localization = localization;
        }

        public async Task ExecuteAsync(Parameters parameter, ICallback callback = null)
        {
            var sensorInfo = parameter.WithoutAsset;
            // A given SensorInfoResult skips the lookup; otherwise the info is fetched by device
            // id and sensor type, from the cache unless UseCache is false.
            var sensorInfoResult = parameter.SensorInfoResult ?? await _getSensorInfoUseCase.ExecuteAsync(new GetSensorInfoUseCase.Parameters
            {
                SensorId = sensorInfo.DeviceID,
                SensorType = sensorInfo.SensorTypeKey.SensorType,
                UseCache = parameter.UseCache
            });
            // The cloud record's update wins; the sensor information's own update is the fallback
            // when the lookup gives no record.
            var update = sensorInfoResult?.Sensor?.FirmwareUpdate ?? sensorInfo.FirmwareUpdate;
            // A null update and UpdateAvailable false or null all mean no update: a message is
            // shown and failure reported.
            if (update?.UpdateAvailable != true)
            {
                await _popup.ShowMessageAsync(_localization.GetString("FirmwareUpdate_NoAvailable"));
                callback?.OnSelectSensorForFirmwareUpdateFail();
                return;
            }

            // The chosen update is written onto the sensor information, which the firmware update
            // page receives.
            sensorInfo.FirmwareUpdate = update;
            // Reset per run so a download from an earlier run cannot count as this one's.
            _downloaded = false;
            await _downloadFirmwareUseCase.ExecuteAsync(new DownloadFirmwareUseCase.Parameters { FirmwaresInformation = new[] { update } }, this);
            if (_downloaded)
            {
                callback?.OnSelectSensorForFirmwareUpdateSuccess();
                // The caller hears success before the page opens.
                await _navigation.GoPageAsync<IFirmwareUpdatePage>(new FirmwareUpdateViewModel.Parameters { WithoutAsset = sensorInfo, GoBackToHomePage = parameter.GoBackToHomePage });
            }
            else
                callback?.OnSelectSensorForFirmwareUpdateFail();
        }

        public void Stop()
        {
        }

        void DownloadFirmwareUseCase.ICallback.OnDownloadFirmwareSuccess() => _downloaded = true;

        /// <summary>
        /// The error is shown without waiting; ExecuteAsync then finds _downloaded still false and
        /// reports failure.
        /// </summary>
        void DownloadFirmwareUseCase.ICallback.OnDownloadFirmwareFail(ApiError error) => _ = _popup.ShowMessageAsync(error.Message);

        public class Parameters
        {
            public ISensorInformation WithoutAsset { get; set; }

            public SensorInfoResult SensorInfoResult { get; set; }

            public bool UseCache { get; set; } = true;

            public bool SensorInBootloaderMode { get; set; }

            public bool GoBackToHomePage { get; set; }
        }

        public interface ICallback
        {
            void OnSelectSensorForFirmwareUpdateSuccess();
            void OnSelectSensorForFirmwareUpdateFail();
        }
    }
}
