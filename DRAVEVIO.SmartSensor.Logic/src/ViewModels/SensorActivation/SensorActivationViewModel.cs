/*
 * Runs one activation attempt for the method chosen earlier, while scanning for the sensor's id.
 * Vibration and NFC attempts wait until the user confirms with the start command, and NFC also
 * needs the device's NFC to be on; other methods start as soon as the page starts. Any scan report
 * other than an exit triggers a connection. A successful connection marks the attempt Completed,
 * keeps the connection open for three seconds, closes it, and invokes EndAction at most once. Page
 * start and stop drive the attempt: while an NFC scan is active, OnStop leaves the attempt
 * running, and the next OnStart ends it as Failed.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Constants;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.SensorActivation
{
    public class SensorActivationViewModel : PageBaseViewModel, ScanSensorsUseCase.ICallback
    {
        /// <summary>
        /// Copied into ActivationTimeout on every OnCreate, and that value is what is passed to the
        /// vibration service.
        /// </summary>
        private const int DefaultActivationTimeout = 60;
        private readonly ScanSensorsUseCase _scanSensorUseCase;
        private readonly IVibrationService _vibrationService;
        private readonly INfcService _nfcService;
        private readonly IConnectionManager _connectionManager;
        private ActivationParameters _parameters;
        /// <summary>
        /// Set only by CmdStartActivation, and it gates the vibration and NFC cases in
        /// PrepareActivation.
        /// </summary>
        private bool _userConfirmed;
        /// <summary>
        /// Becomes true only when the NFC service reports that its scan started, and StopNFC clears
        /// it.
        /// </summary>
        private bool _nfcScanning;
        /// <summary>
        /// Lets Connect resume scanning after a failed connection, but only while the attempt has
        /// not been stopped.
        /// </summary>
        private bool _activationRunning;
        /// <summary>
        /// Ensures EndAction runs once, even if both the back request and a finished connection
        /// reach CompleteActivation.
        /// </summary>
        private bool _activationEnded;

        public bool IsActivationMethodNfc
        {
            get => Get<bool>();
            set => Set(value);
        }
        
        public bool ShowAntenna
        {
            get => Get<bool>();
            set => Set(value);
        }

        public string SensorId
        {
            get => Get<string>();
            set => Set(value);
        }

        public ActivationStatus ActivationStatus
        {
            get => Get<ActivationStatus>();
            set => Set(value);
        }

        public int ActivationTimeout
        {
            get => Get<int>();
            set => Set(value);
        }

        public SensorActivationViewModel(
            ScanSensorsUseCase scanSensorsUseCase,
            IVibrationService vibrationService,
            INfcService nfcService,
            IConnectionManager connectionManager
        ) : base(false)
        {
            _scanSensorUseCase = scanSensorsUseCase;
            _vibrationService = vibrationService;
            _nfcService = nfcService;
            _connectionManager = connectionManager;

            CreateCommand(CmdStartActivation);
            CreateCommand(CmdTimeIsUp);
            CreateCommand(CmdCancel);
        }

        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            ActivationTimeout = DefaultActivationTimeout;

            if (navigationData != null)
            {
                _parameters = navigationData as ActivationParameters;
                SensorId = _parameters.SensorId;
                IsActivationMethodNfc = _parameters.ActivationMethod == ActivationMethod.Nfc;
                ShowAntenna = true;
            }
        }

        public override void OnStart()
        {
            base.OnStart();
            // Without an NFC scan, the attempt starts if PrepareActivation allows it; with an NFC
            // scan running, the start is treated as an end and the attempt is marked Failed.
            if (!_nfcScanning)
            {
                if (PrepareActivation())
                    StartActivation();
            }
            else
            {
                StopActivation(false);
            }
        }

        public override void OnStop()
        {
            base.OnStop();
            // Calling StopActivation with no argument stops scanning and the method's service
            // without changing ActivationStatus.
            if (!_nfcScanning)
            {
                StopActivation();
            }
        }

        public override async void OnBackRequested()
        {
            // After success, back runs EndAction so the commissioning check decides where to
            // navigate; in any other state it simply goes back.
            if (ActivationStatus == ActivationStatus.Completed)
                CompleteActivation();
            else
                await Navigation.GoBackAsync();
        }

        private void CmdStartActivation()
        {
            // Starting skips PrepareActivation and begins the attempt directly, whatever the
            // current status.
            _userConfirmed = true;
            ShowAntenna = false;
            StartActivation();
        }

        private void CmdTimeIsUp()
        {
            StopActivation(false);
        }

        private void CmdCancel()
        {
            OnBackRequested();
        }

        private bool PrepareActivation()
        {
            // A finished attempt, whether Completed or Failed, is not restarted by a later
            // OnStart.
            if (ActivationStatus == ActivationStatus.Completed || ActivationStatus == ActivationStatus.Failed)
            {
                return false;
            }

            switch (_parameters.ActivationMethod)
            {
                case ActivationMethod.Vibration:
                    return _userConfirmed;
                case ActivationMethod.Nfc:
                    // PrepareNFC runs before _userConfirmed is checked, so the NFC-off popup can
                    // appear on the first OnStart, before the user has confirmed anything.
                    return PrepareNFC() && _userConfirmed;
            }

            // Methods other than vibration and NFC, for example ManualFlip or ButtonClick, start
            // without confirmation.
            return true;
        }

        private void StartActivation()
        {
            ActivationStatus = ActivationStatus.Activating;
            _activationRunning = true;
            StartScanning();
            switch (_parameters.ActivationMethod)
            {
                case ActivationMethod.Vibration:
                    StartVibration();
                    break;
                case ActivationMethod.Nfc:
                    StartNFC();
                    break;
            }
        }

        private void StopActivation(bool? success = null)
        {
            // A null argument leaves the status unchanged; true sets Completed and false sets
            // Failed.
            if (success != null)
                ActivationStatus = success.Value ? ActivationStatus.Completed : ActivationStatus.Failed;
            _activationRunning = false;
            StopScanning();
            switch (_parameters.ActivationMethod)
            {
                case ActivationMethod.Vibration:
                    StopVibration();
                    break;
                case ActivationMethod.Nfc:
                    StopNFC();
                    break;
            }
        }

        private void CompleteActivation()
        {
            if (_activationEnded)
                return;
            _activationEnded = true;
            _parameters.EndAction?.Invoke();
        }

        private bool PrepareNFC()
        {
            if (!_nfcService.IsActive())
            {
                ShowNfcNotActivePopup();
                return false;
            }
            return true;
        }

        private void StartNFC()
        {
            // _nfcScanning is set only when the scan actually started, so a failed start leaves
            // OnStop free to stop the attempt.
            if (_nfcService.StartScan())
                _nfcScanning = true;
        }

        private void StopNFC()
        {
            _nfcScanning = false;
            _nfcService.StopScan();
        }
        
        private async void ShowNfcNotActivePopup()
        {
            // Pressing OK asks the NFC service to turn NFC on, whatever the dialog result.
            await Popup.ShowMessageAsync(
                Localization.GetString(Constants.Strings.Activation_Nfc_NotEnabled_title),
                Localization.GetString(Constants.Strings.Activation_Nfc_NotEnabled_desc),
                null, Localization.GetString(Constants.Strings.Button_OK),
                _ => _nfcService.ActivateNfc());
        }

        private void StartVibration()
        {
            _vibrationService.StartVibration(ActivationTimeout);
        }

        private void StopVibration()
        {
            _vibrationService.StopVibration();
        }

        private async void StartScanning()
        {
            // The scan is limited to this sensor id, and ShowMessages is set to true.
            await _scanSensorUseCase.ExecuteAsync(new ScanSensorsUseCase.Parameters
            {
                RequestedSensorIds = new[] { SensorId },
                ShowMessages = true
            }, this);
        }

        private void StopScanning()
        {
            _scanSensorUseCase.Stop();
        }

        void ScanSensorsUseCase.ICallback.OnScanSensorStatusChanged(Device sensorDevice, SensorStautusChangeType changeType)
        {
            // Any change other than Exits, including Enters, starts a connection attempt.
            if (changeType != SensorStautusChangeType.Exits)
            {
                Connect(sensorDevice);
            }
        }

        void ScanSensorsUseCase.ICallback.OnScanError(ScanError error)
        {
            // not handled
        }

        private async void Connect(Device device)
        {
            // Scanning stops before connecting. If no connection is returned, scanning resumes
            // only while the attempt is running, so a timeout or page stop in the meantime is not
            // undone.
            StopScanning();
            var connection = await _connectionManager.GetConnectionAsync(device);
            if (connection != null)
            {
                // The status becomes Completed before the 3000 ms hold; after that the connection
                // is closed and EndAction runs through CompleteActivation.
                StopActivation(true);
                await Task.Delay(3000);
                await _connectionManager.CloseConnectionAsync(device);
                CompleteActivation();
            }
            else
            {
                if (_activationRunning)
                    StartScanning();
            }
        }
    }
}
