/*
 * Chains three steps through callbacks: the direction popup, a measurement load and a feature
 * post. ExecuteAsync returns when the popup call completes; the parameter and the confirmed
 * direction are kept in fields so the measurement success handler, which runs later on this
 * instance, can build the calibration feature from the asset, the measured data and the direction.
 * The post's outcome is shown to the user, while a failed measurement reports nothing here.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using LoadMeasurementsResult = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements.Result;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor
{
    /// <summary>
    /// Asks for the machine's rotation direction, takes a measurement and posts the speed rotation
    /// calibration built from both.
    /// </summary>
    public class CalibrateRotatingDirectionUseCase : IUseCase<CalibrateRotatingDirectionUseCase.Parameter, object>,
        LoadMeasurementsUseCase.ICallback, AddFeatureUseCase.ICallback
    {
        private readonly LoadMeasurementsUseCase _loadMeasurementsUseCase;
        private readonly AddFeatureUseCase _addFeatureUseCase;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        /// <summary>
        /// Kept for the measurement callback, which receives only the result; a new ExecuteAsync
        /// overwrites it.
        /// </summary>
        private Parameter _parameter;
        /// <summary>
        /// Set only when the popup is confirmed and read when the measurements arrive.
        /// </summary>
        private SpeedRotationDirection _direction;

        public CalibrateRotatingDirectionUseCase(LoadMeasurementsUseCase loadMeasurementsUseCase, AddFeatureUseCase addFeatureUseCase, IPopupManager popup, ILocalization localization)
        {
            _loadMeasurementsUseCase = loadMeasurementsUseCase;
            _addFeatureUseCase = addFeatureUseCase;
            _popup = popup;
            _localization = localization;
        }

        public Task ExecuteAsync(Parameter parameter, object callback = null)
        {
            _parameter = parameter;
            return _popup.ShowSpeedRotationDirectionPopupAsync(async (result, direction) =>
            {
                // Any result other than Confirm ends the flow with no measurement and no message.
                if (result != DialogResult.Confirm)
                    return;
                _direction = direction;
                // Passing this routes the measurement outcome to the explicit
                // LoadMeasurementsUseCase.ICallback members below.
                await _loadMeasurementsUseCase.ExecuteAsync(new LoadMeasurementsUseCase.Parameter { Asset = parameter.Asset }, this);
            });
        }

        public void Stop()
        {
            _loadMeasurementsUseCase.Stop();
        }

        async void LoadMeasurementsUseCase.ICallback.OnMeasurementsSuccess(LoadMeasurementsResult result)
        {
            // The utilities are resolved by the asset's sensor type key, so each sensor family
            // builds its own feature; a null resolution also leads to the not supported message.
            var sensorUtils = DependencyManager.ResolveKeyed<ISensorUtils>(_parameter.Asset.SensorTypeKey);
            SensorFeatureRequest feature;
            try
            {
                // A null measurement result passes null data to the builder.
                feature = sensorUtils?.BuildSpeedRotationCalibrationFeature(_parameter.Asset, result?.MeasurementData, _direction);
            }
            catch (System.Exception e) when (e is System.NotSupportedException || e is System.NotImplementedException)
            {
                // The sensor families' utilities that offer no speed rotation calibration throw.
                feature = null;
            }
            // Null covers no utilities, a builder that threw and a builder that returned null; all
            // show the same message and post nothing.
            if (feature == null)
            {
                await _popup.ShowMessageAsync(_localization.GetString("Text_FeatureNotSupported"));
                return;
            }
            // This instance receives the post outcome, which the two members at the end show to
            // the user.
            await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters { Asset = _parameter.Asset, FeatureRequest = feature }, this);
        }

        void LoadMeasurementsUseCase.ICallback.OnMeasurementsFail(string message)
        {
        }

        void LoadMeasurementsUseCase.ICallback.OnCommandProgress(string status)
        {
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(List<SensorFeatureValueRequest> features) =>
            _popup.ShowSuccessMessageAndAutoHideAsync(_localization.GetString("Text_CalibrateDirectionSuccess"));

        /// <summary>
        /// The API error's message is preferred, otherwise the common error text.
        /// </summary>
        void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error) =>
            _popup.ShowMessageAsync(_localization.GetString("Text_Error"), error?.Message ?? _localization.GetString("Error_Common"));

        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
        }
    }
}
