using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Use case to set accelerometer range
    /// </summary>
    public class SetAccelerometerRangeUseCase : EditSensorConfigUseCaseBase, IUseCase<EditSensorConfigUseCaseBase.Parameter, SetAccelerometerRangeUseCase.ICallback>
    {
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        /// <summary>
        /// The callback is stored per run because DispatchSuccess is invoked by the base class
        /// without it. A later ExecuteAsync replaces it.
        /// </summary>
        private ICallback _callback;

        /// <summary>
        /// Set accelerometer range use case constructor
        /// </summary>
        /// <param name="popup">Popup</param>
        /// <param name="localization">Localization service</param>
        /// <param name="readSensorConfigUseCase">Use case to read sensor configuration</param>
        /// <param name="writeSensorConfigUseCase">Use case to write sensor configuration</param>
        public SetAccelerometerRangeUseCase(IPopupManager popup, ILocalization localization, ReadSensorConfigUseCase readSensorConfigUseCase, WriteSensorConfigUseCase writeSensorConfigUseCase)
            : base(readSensorConfigUseCase, writeSensorConfigUseCase)
        {
            _popup = popup;
            _localization = localization;
        }

        /// <summary>
        /// Executed the use case
        /// </summary>
        /// <param name="parameters">Parameters for editing sensor config operation</param>
        /// <param name="callback">Callback</param>
        /// <returns>Task that represents the async operation</returns>
        public Task ExecuteAsync(EditSensorConfigUseCaseBase.Parameter parameters, ICallback callback = null)
        {
            _callback = callback;
            return base.ExecuteAsync(parameters);
        }

        /// <inheritdoc />
        protected override void UpdateSensorConfig(SensorConfigData sensorConfig, AssetExtendedResponse asset)
        {
            // This flag is set before the range so that the written config may carry the
            // auto-range feature.
            sensorConfig.IsAddingAutoRangeFeatureAllowed = true;
            // This cast throws InvalidCastException when the asset is not an AssetSensorResponse.
            sensorConfig.Range = ((AssetSensorResponse)asset).GetAccelerometerRange();
        }

        /// <inheritdoc />
        protected override System.Func<Common.DataModels.Models.SensorConfigData, DialogClosedEventHandler, Task> GetEditConfigPopup() => (config, closed) => _popup.ShowSetAccelerometerRangePopupAsync(config, closed);

        protected override void DispatchSuccess(AssetExtendedResponse assetExtendedResponse)
        {
            // The success callback fires only after the auto-hiding popup task completes. It runs
            // through ContinueWith on whatever thread the scheduler picks, and it fires even if
            // the popup task faulted.
            _popup.ShowSuccessMessageAndAutoHideAsync(_localization.GetString("Text_SetAccelerometerRangeSuccess")).ContinueWith(_ =>
            {
                _callback?.OnSetAccelerometerRangeSuccess();
            });
        }

        /// <summary>
        /// Callback
        /// </summary>
        public interface ICallback
        {
            /// <summary>
            /// Callback success
            /// </summary>
            void OnSetAccelerometerRangeSuccess();
        }
    }
}
