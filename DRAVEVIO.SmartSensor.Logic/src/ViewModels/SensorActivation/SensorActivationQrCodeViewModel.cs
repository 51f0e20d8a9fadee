/*
 * Drives sensor activation from a scanned QR code or from a sensor id already held in SensorId.
 * The id is taken from the QR code by asking each ISensorActivation in turn, and is then used to
 * find a sensor type key and open the activation selection page. When activation ends, its
 * EndAction checks whether the organization already has this sensor id. If it does, the flow
 * returns to the asset list; if not, the user is asked whether to commission it. Answering yes
 * scans for that single id; when the sensor enters, the scan stops and the sensor is set up for
 * commissioning, and success opens the asset info page. SensorId is the shared state that all of
 * these steps read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.SensorActivation
{
    public class SensorActivationQrCodeViewModel : PageBaseViewModel,
        SetupSensorForCommissioningUseCase.ICallback, ScanSensorsUseCase.ICallback
    {
        private readonly ScanSensorsUseCase _scanSensorUseCase;
        private readonly SetupSensorForCommissioningUseCase _setupSensorForCommissioningUseCase;
        private readonly AssetRepository _assetRepository;
        /// <summary>
        /// Each entry can pull an id out of a QR code and recognise ids of its own sensor type, and
        /// the enumeration order decides which entry wins.
        /// </summary>
        private readonly IEnumerable<ISensorActivation> _sensorActivations;

        /// <summary>
        /// May hold an unrecognised raw QR string, because GetSensorId falls back to the whole code
        /// when no activation extracts an id.
        /// </summary>
        public string SensorId
        {
            get => Get<string>(nameof(SensorId));
            set => Set(value);
        }

        public SensorActivationQrCodeViewModel(IEnumerable<ISensorActivation> sensorActivations,
            SetupSensorForCommissioningUseCase setupSensorForCommissioningUseCase,
            ScanSensorsUseCase scanSensorsUseCase, AssetRepository assetRepository) : base(false)
        {
            _sensorActivations = sensorActivations;
            _setupSensorForCommissioningUseCase = setupSensorForCommissioningUseCase;
            _scanSensorUseCase = scanSensorsUseCase;
            _assetRepository = assetRepository;

            CreateCommand(CmdReadQRCode);
            CreateCommand(CmdContinue);
        }

        private void CmdReadQRCode()
        {
            AsyncGoToQrReaderPage();
        }

        private void CmdContinue()
        {
            AsyncGoToActivationSelectionPage();
        }

        /// <summary>
        /// The progress indicator covers both the camera permission check and the page push; if
        /// permission is denied, no page opens and only the indicator is hidden.
        /// </summary>
        private async void AsyncGoToQrReaderPage()
        {
            await Popup.ShowProgressAsync();

            if (await PermissionUtils.CheckPermissionAsync(PermissionType.Camera))
            {
                await Navigation.GoPageAsync<IBarcodeScanPage>(new BarcodeScanParameters
                {
                    Title = Localization.GetString(Constants.Strings.Title_ActivateSensor),
                    ScanEndAction = HandleQRCodeEnd
                });
            }
            
            await Popup.HideProgressAsync();
        }

        /// <summary>
        /// Handed to the scanner page as ScanEndAction; it forwards the scanned code to
        /// HandleQRCode.
        /// </summary>
        private void HandleQRCodeEnd(string qrCode)
        {
            HandleQRCode(qrCode);
        }

        private async void HandleQRCode(string qrCode)
        {
            // A null code changes nothing and leaves the scanner page open, because GoBackAsync is
            // only reached for a non-null code.
            if (qrCode != null)
            {
                SensorId = GetSensorId(qrCode);
                // Leaves the scanner before reporting an error or continuing, so the popup or the
                // next page appears from this page. For example, a code of only spaces becomes a
                // blank SensorId and shows the QR error, while any other unrecognised text passes
                // through unchanged.
                await Navigation.GoBackAsync();
                if (IsSensorIdEmpty())
                    await Popup.ShowMessageAsync(Localization.GetString(Constants.Strings.Title_QRError));
                else
                    CmdContinue();
            }
        }

        private async void AsyncGoToActivationSelectionPage()
        {
            // A null or whitespace id shows the empty-id popup, and an id that no activation
            // recognises shows the QR error instead.
            if (!IsSensorIdEmpty())
            {

                var sensorType = GetSensorTypeKey(SensorId);
                if (sensorType != null)
                {
                    // EndAction is invoked by SensorActivationViewModel once activation completes,
                    // and it hands control back here for the commissioning check.
                    await Navigation.GoPageAsync<ISensorActivationSelectionPage>(new ActivationParameters
                    {
                        SensorTypeKey = sensorType,
                        SensorId = SensorId,
                        EndAction = async () => await CheckCommissioningStatusAsync()
                    });
                }
                else
                {
                    await Popup.ShowMessageAsync(Localization.GetString(Constants.Strings.Title_QRError));
                }
            }
            else
            {
                await Popup.ShowMessageAsync(null, Localization.GetString(Constants.Strings.Activation_EmptySensorIDPopUp));
            }
        }

        private async Task CheckCommissioningStatusAsync()
        {
            // The organization id is null when there is no session, and it is passed on as null in
            // that case.
            var commissionedSensorIds = await _assetRepository.GetSensorIdentifiersAsync(SessionStore?.AuthSession?.OrganizationID);

            // The ids must match exactly, so a sensor that is already commissioned skips the
            // prompt and goes straight back to the asset list.
            if (commissionedSensorIds.Any(p => p == SensorId))
            {
                await Navigation.ReturnPageAsync<IAssetListPage>(true);
            }
            else
            {
                await ShowCommissioningPromptAsync();
            }
        }

        private Task ShowCommissioningPromptAsync()
        {
            return Popup.ShowMessageAsync(Localization.GetString(Constants.Strings.Title_CommissionSensor),
                Localization.GetString(Constants.Strings.Text_CommissionConfirmationPopupDescription),
                Localization.GetString(Constants.Strings.Button_No),
                Localization.GetString(Constants.Strings.Button_Yes),
                async result =>
                {
                    // Only DialogResult.Yes starts the scan; No and any other result fall to the
                    // default branch and return to the asset list.
                    switch (result)
                    {
                        default:
                            await Navigation.ReturnPageAsync<IAssetListPage>(true);
                            break;
                        case DialogResult.Yes:
                            // The scan is limited to this one sensor id, and this object receives
                            // its callbacks.
                            await _scanSensorUseCase.ExecuteAsync(new ScanSensorsUseCase.Parameters
                            { RequestedSensorIds = new[] { SensorId } }, this);
                            break;
                    }
                });
        }

        async void ScanSensorsUseCase.ICallback.OnScanSensorStatusChanged(Device sensorDevice, SensorStautusChangeType changeType)
        {
            // Only an Enters event acts, and the scan is stopped before setup so it no longer runs
            // during commissioning.
            if (changeType == SensorStautusChangeType.Enters)
            {
                _scanSensorUseCase.Stop();
                var sensorDeviceModel = new DeviceModel(sensorDevice);
                // The device name from DeviceModel becomes the DeviceID, and the sensor type key
                // comes from the same model.
                SensorInformation sensorInfo = new SensorInformation();
                sensorInfo.DeviceID = sensorDeviceModel.Name;
                sensorInfo.SensorTypeKey = sensorDeviceModel.SensorTypeKey;

                await _setupSensorForCommissioningUseCase.ExecuteAsync(new SetupSensorForCommissioningUseCase.Parameters()
                { Sensor = sensorInfo }, this);
            }
        }

        void ScanSensorsUseCase.ICallback.OnScanError(ScanError error)
        {
            // Shows a connection failure, and closing the message returns to the asset list.
            Popup.ShowMessageAsync(Localization.GetString(Constants.Strings.Text_ConnectionFailed),
                true, false,
                r => Navigation.ReturnPageAsync<IAssetListPage>(true));
        }

        async void SetupSensorForCommissioningUseCase.ICallback.OnSetupSensorForCommissioningSuccess(CommissioningParameters result)
        {
            // The commissioning parameters from setup go unchanged to the asset info page.
            await Navigation.GoPageAsync<ISetAssetInfoPage>(result);
        }

        void SetupSensorForCommissioningUseCase.ICallback.OnSetupSensorForCommissioningFail()
        {
            // Same handling as a scan error: show a connection failure, then return to the asset
            // list.
            Popup.ShowMessageAsync(Localization.GetString(Constants.Strings.Text_ConnectionFailed),
                true, false, r => Navigation.ReturnPageAsync<IAssetListPage>(true));
        }

        private SensorTypeKey GetSensorTypeKey(string sensorId)
        {
            // The first activation that recognises the id supplies the key; null means the id is
            // unrecognised, which the caller reports as a QR error.
            return _sensorActivations
                .FirstOrDefault(p => p.IsSensorIdMatching(sensorId))?.Key;
        }

        private string GetSensorId(string qrCode)
        {
            // The first non-null id wins. If every activation returns null, the QR text itself is
            // returned, so "ABC" with no match yields SensorId "ABC".
            foreach (var sensorActivation in _sensorActivations)
            {
                string sensorId = sensorActivation.GetSensorIdFromQrCode(qrCode);
                if (sensorId != null) return sensorId;
            }

            return qrCode;
        }

        private bool IsSensorIdEmpty()
        {
            // Trimming first means that null, an empty string and a string of only spaces all
            // count as empty.
            return string.IsNullOrEmpty(SensorId?.Trim());
        }
    }
}
