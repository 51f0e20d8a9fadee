/*
 * Reads the current running state threshold from the asset's features, offers it as the preset in
 * a popup, and posts the confirmed value through the feature factory and AddFeatureUseCase. The
 * popup callback runs the post between showing and hiding a progress indicator, and the add
 * feature callbacks show the success or error message. Stop has nothing to cancel.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor
{
    /// <summary>
    /// Asks for the vibration threshold above which the machine counts as running and posts it as
    /// the running state calibration feature.
    /// </summary>
    public class CalibrateRunningStateUseCase : IUseCase<CalibrateRunningStateUseCase.Parameters>, AddFeatureUseCase.ICallback
    {
        private const string RunningStateCalibration = "RunningStateCalibration";

        private readonly AddFeatureUseCase _addFeatureUseCase;
        private readonly FeatureFactoryEdwin _featureFactory;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;

        public CalibrateRunningStateUseCase(AddFeatureUseCase addFeatureUseCase, FeatureFactoryEdwin featureFactory, IPopupManager popup, ILocalization localization)
        {
            _addFeatureUseCase = addFeatureUseCase;
            _featureFactory = featureFactory;
            _popup = popup;
            _localization = localization;
        }

        public Task ExecuteAsync(Parameters parameter)
        {
            var asset = parameter.Asset;
            // Takes the first feature with this key; a missing sensor, feature list or feature
            // gives null.
            var current = asset.Sensor?.Features?.FirstOrDefault(p => p.FeatureKey == RunningStateCalibration)?.FeatureValue;
            // Parsed with the invariant culture, so "0.5" reads as 0.5 whatever the phone's
            // locale; a missing or unparsable value gives null, meaning no preset.
            double? threshold = double.TryParse(current?.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : (double?)null;
            // The popup shows the value in "g" and its validator accepts only values above zero.
            return _popup.ShowRunningStatePopupAsync(_localization.GetString("Title_CalibrateRunningState"), _localization.GetString("Text_CalibrateRunningState"),
                threshold, "g", t => t > 0, async (result, vibrationMean) =>
                {
                    // The entered text is parsed again with the invariant culture; a cancelled
                    // dialog or text that does not parse posts nothing.
                    if (result != DialogResult.Confirm || !double.TryParse(vibrationMean, NumberStyles.Float, CultureInfo.InvariantCulture, out var calibration))
                        return;
                    await _popup.ShowProgressAsync();
                    await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters
                    {
                        Asset = asset,
                        FeatureRequest = _featureFactory.BuildRunningStateCalibrationFeature(asset, calibration)
                    }, this);
                    // Hidden after the add feature call has returned, whichever of its callbacks
                    // ran.
                    await _popup.HideProgressAsync();
                });
        }

        public void Stop()
        {
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(List<SensorFeatureValueRequest> features) =>
            _popup.ShowSuccessMessageAndAutoHideAsync(_localization.GetString("Text_CalibrateRunningStateSuccess"));

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error) =>
            _popup.ShowMessageAsync(_localization.GetString("Text_Error"), error?.Message ?? _localization.GetString("Error_Common"));

        public class Parameters
        {
            public AssetExtendedResponse Asset { get; set; }
        }
    }
}
