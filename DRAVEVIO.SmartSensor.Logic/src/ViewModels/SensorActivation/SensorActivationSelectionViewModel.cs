/*
 * Chooses how a sensor will be activated. On creation it reads the ActivationParameters, fetches
 * the sensor's firmware version while a progress indicator is shown, and asks the
 * ISensorActivation registered under the sensor type key which methods that firmware supports.
 * With no methods it shows an error and goes back. With exactly one method it goes straight to
 * that method's page; with several it waits until the user selects one and presses Done. The
 * chosen method is written into the shared ActivationParameters before they are passed on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Constants;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.SensorActivation
{
    public class SensorActivationSelectionViewModel : PageBaseViewModel
    {
        private readonly GetSensorInfoUseCase _getSensorInfoUseCase;

        public List<ActivationMethod> ActivationMethods
        {
            get => Get<List<ActivationMethod>>();
            set => Set(value);
        }

        /// <summary>
        /// Set only by the select command; until then it holds the enum's default value, and that
        /// default is what Done would navigate with.
        /// </summary>
        private ActivationMethod _selectedMethod;
        /// <summary>
        /// The parameters object received from the QR step; ActivationMethod is set on this same
        /// object before it goes to the activation page.
        /// </summary>
        private ActivationParameters _parameters;

        public SensorActivationSelectionViewModel(GetSensorInfoUseCase getSensorInfoUseCase) : base(false)
        {
            _getSensorInfoUseCase = getSensorInfoUseCase;

            CreateCommand(CmdDoneAsync);
            CreateCommand<ActivationMethod>(CmdSelectActivationMethod);
        }

        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            // With no navigation data, ActivationMethods stays unset and no popup or navigation
            // happens.
            if (navigationData != null)
            {
                _parameters = navigationData as ActivationParameters;
                var fwVersion = await GetFirmwareVersionAsync();
                // The implementation is resolved by the sensor type key, so the available methods
                // depend on both the sensor type and the firmware.
                var sensorActivation = DependencyManager.ResolveKeyed<ISensorActivation>(_parameters.SensorTypeKey);
                ActivationMethods = sensorActivation.GetActivationMethods(fwVersion);
                if (ActivationMethods == null || !ActivationMethods.Any())
                    ShowNoActivationAvailablePopup();
                else if (ActivationMethods?.Count == 1)
                    await NavigateToActivationPageAsync(ActivationMethods.First(), true);
            }
        }

        private async Task<string> GetFirmwareVersionAsync()
        {
            await Popup.ShowProgressAsync();
            var result = await _getSensorInfoUseCase.ExecuteAsync(new GetSensorInfoUseCase.Parameters
            {
                SensorId = _parameters.SensorId,
                SensorType = _parameters.SensorTypeKey.SensorType
            });
            await Popup.HideProgressAsync();
            // FirmwareVersion is preferred and BaseFirmwareVersion is the fallback; the result is
            // null when the result or its Sensor is missing, and null is then passed to
            // GetActivationMethods.
            return result?.Sensor?.FirmwareVersion ?? result?.Sensor?.BaseFirmwareVersion;
        }

        private async Task NavigateToActivationPageAsync(ActivationMethod activationMethod, bool closeThisPage = false)
        {
            _parameters.ActivationMethod = activationMethod;
            // A method without a case here is still stored in the parameters, but no page is
            // opened.
            switch (activationMethod)
            {
                case ActivationMethod.Vibration:
                    await Navigation.GoPageAsync<IVibrationActivationPage>(_parameters, null, closeThisPage);
                    break;
                case ActivationMethod.ManualFlip:
                    await Navigation.GoPageAsync<IFlipActivationPage>(_parameters, null, closeThisPage);
                    break;
                case ActivationMethod.Nfc:
                    await Navigation.GoPageAsync<INfcActivationPage>(_parameters, null, closeThisPage);
                    break;
                case ActivationMethod.ButtonClick:
                    await Navigation.GoPageAsync<IButtonClickActivationPage>(_parameters, null, closeThisPage);
                    break;
            }
        }

        private async Task CmdDoneAsync()
        {
            await NavigateToActivationPageAsync(_selectedMethod);
        }

        /// <summary>
        /// Selecting only records the choice; navigation waits for CmdDoneAsync.
        /// </summary>
        private void CmdSelectActivationMethod(ActivationMethod activationMethod)
        {
            _selectedMethod = activationMethod;
        }

        private void ShowNoActivationAvailablePopup()
        {
            // Pressing OK goes back whatever result the dialog returns.
            Popup.ShowMessageAsync(Localization.GetString(Constants.Strings.Text_Error),
                Localization.GetString(Constants.Strings.Error_NoActivationSupported), null,
                Localization.GetString(Constants.Strings.Button_OK),
                async dialogResult => { await Navigation.GoBackAsync(); });
        }
    }
}
