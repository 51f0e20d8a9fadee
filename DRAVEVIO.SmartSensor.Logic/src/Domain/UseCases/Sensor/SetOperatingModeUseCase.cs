/*
 * Lets the user pick a new operating mode for an asset's sensor and applies it. ExecuteAsync
 * builds the mode list and shows a picker; on confirmation the path depends on the current mode.
 * If the sensor is on, ChangeOperatingModeUseCase is run directly. If it is off, the user goes
 * through the sensor activation page first, and then the mode is sent as a feature through
 * AddFeatureUseCase. Both sub use cases report back through the explicit callback methods, which
 * meet in End. State set by ExecuteAsync (_parameters) and ChangeOperatingMode (_sensorWillBeOff)
 * is read later by those callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory.Base;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor
{
    public class SetOperatingModeUseCase : IUseCase<SetOperatingModeUseCase.Parameter>, IUseCaseBase, ChangeOperatingModeUseCase.ICallback, AddFeatureUseCase.ICallback
    {
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly INavigationManager _navigation;
        private readonly ChangeOperatingModeUseCase _changeOperatingModeUseCase;
        private readonly AddFeatureUseCase _addFeatureUseCase;
        private readonly FeatureFactoryBase _featureFactory;
        private Parameter _parameters;
        /// <summary>
        /// Set when a mode is confirmed and read only in End, after the sub use case reports
        /// success.
        /// </summary>
        private bool _sensorWillBeOff;

        public SetOperatingModeUseCase(IPopupManager popup, ILocalization localization, INavigationManager navigation, ChangeOperatingModeUseCase changeOperatingModeUseCase, AddFeatureUseCase addFeatureUseCase, FeatureFactoryBase featureFactory)
        {
            _popup = popup;
            _localization = localization;
            _navigation = navigation;
            _changeOperatingModeUseCase = changeOperatingModeUseCase;
            _addFeatureUseCase = addFeatureUseCase;
            _featureFactory = featureFactory;
        }

        public async Task ExecuteAsync(Parameter parameters)
        {
            _parameters = parameters;
            var currentMode = _parameters.Asset.GetOperatingMode();
            // Also yields the item for the current mode, which decides the branch taken after
            // confirmation.
            var supportedModes = GetSupportedOperatingModes(currentMode, out var currentModeItem);
            await _popup.ShowChangeOperatingModePopupAsync(supportedModes, currentModeItem, (dialogResult, selectedModeItem) =>
            {
                // Any other dialog result leaves the asset untouched and nothing further runs.
                if (dialogResult == DialogResult.Confirm)
                {
                    ChangeOperatingMode(currentModeItem, selectedModeItem);
                }
            });
        }

        public void Stop()
        {
            _changeOperatingModeUseCase.Stop();
        }

        private void ChangeOperatingMode(OperatingModeItem currentModeItem, OperatingModeItem selectedModeItem)
        {
            // Recorded before branching so End can mark the sensor out of range after a successful
            // switch to an "off" mode.
            _sensorWillBeOff = !selectedModeItem.IsSensorOn;
            // The branch follows the current mode, not the selected one: a sensor that is
            // currently off must be activated before any mode can be applied.
            if (currentModeItem.IsSensorOn)
            {
                ChangeOperatingMode(selectedModeItem);
            }
            else
            {
                ActivateSensor(selectedModeItem);
            }
        }

        /// <summary>
        /// The progress indicator covers the whole sub use case; its result arrives through
        /// OnChangeOperatingModeEnd, possibly before HideProgressAsync runs.
        /// </summary>
        private async void ChangeOperatingMode(OperatingModeItem selectedModeItem)
        {
            await _popup.ShowProgressAsync(null, true);
            await _changeOperatingModeUseCase.ExecuteAsync(new ChangeOperatingModeUseCase.Parameter
            {
                Asset = _parameters.Asset,
                OperatingMode = selectedModeItem.OperatingMode
            }, this);
            await _popup.HideProgressAsync();
        }

        void ChangeOperatingModeUseCase.ICallback.OnChangeOperatingModeEnd(bool isSuccessful, string message)
        {
            End(isSuccessful, message);
        }

        private async void ActivateSensor(OperatingModeItem selectedModeItem)
        {
            // The activation page gets an EndAction that captures the selected mode, so the mode
            // is only applied once activation reports success.
            await _navigation.GoPageAsync<ISensorActivationSelectionPage>(new ActivationParameters
            {
                SensorTypeKey = _parameters.Asset.SensorTypeKey,
                SensorId = _parameters.Asset.Sensor.SensorIdentifier,
                EndAction = () => OnActivationSuccess(selectedModeItem)
            }, null, false);
        }

        /// <summary>
        /// The sensor was off, so the mode is sent as a feature built by the factory rather than
        /// through ChangeOperatingModeUseCase. The dashboard is returned to after the add call,
        /// whatever its outcome.
        /// </summary>
        private async void OnActivationSuccess(OperatingModeItem selectedModeItem)
        {
            var feature = _featureFactory.BuildOperatingModeFeature(_parameters.Asset, selectedModeItem.OperatingMode);
            await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters
            {
                Asset = _parameters.Asset,
                FeatureRequest = feature
            }, this);
            await _navigation.ReturnPageAsync<IAssetDashboardPage>(true);
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error)
        {
            End(false, error.Message);
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(List<SensorFeatureValueRequest> features)
        {
            End(true, string.Empty);
        }

        /// <summary>
        /// Modes come from the ISensorUtils registered under the asset's sensor type key. When the
        /// current mode has the sensor off, the list is narrowed to StandardMode plus the current
        /// mode. For example, with the sensor currently off in some mode M, only StandardMode and M
        /// are offered.
        /// </summary>
        private IEnumerable<OperatingModeItem> GetSupportedOperatingModes(OperatingMode currentMode, out OperatingModeItem currentModeItem)
        {
            var sensorUtils = DependencyManager.ResolveKeyed<ISensorUtils>(_parameters.Asset.SensorTypeKey);
            var operatingModes = sensorUtils.GetOperatingModes();
            currentModeItem = operatingModes.FirstOrDefault(p => p.OperatingMode == currentMode);
            var supportedModes = currentModeItem.IsSensorOn
                ? operatingModes
                : operatingModes.Where(p => p.OperatingMode == OperatingMode.StandardMode || p.OperatingMode == currentMode);
            // Marks the current mode as preselected in the picker. The filter in the off case
            // always keeps the current mode, so it can be found in either list.
            supportedModes.FirstOrDefault(p => p.OperatingMode == currentMode).IsSelected = true;
            return supportedModes;
        }

        /// <summary>
        /// Shared end point for both sub use case paths. A failure shows the message passed in,
        /// which is the ApiError message on the add-feature path.
        /// </summary>
        private async void End(bool isSuccessful, string message)
        {
            // Cleared on both outcomes, so the asset is no longer marked as communicating after
            // any result.
            _parameters.Asset.IsCommunicating = false;
            if (isSuccessful)
            {
                await _popup.ShowSuccessMessageAndAutoHideAsync(_localization.GetString("Text_ChangeOperatingModeSuccess"), null, null);
                if (_sensorWillBeOff)
                    _parameters.Asset.SensorRange = SensorRange.OutOfRange;
            }
            else
            {
                await _popup.ShowMessageAsync(message, true, false, null);
            }
        }

        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
        }
    }
}
