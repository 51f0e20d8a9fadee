using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Use case to set measurement interval
    /// </summary>
    public class SetMeasurementIntervalUseCase : EditSensorConfigUseCaseBase, IUseCase<EditSensorConfigUseCaseBase.Parameter, SetMeasurementIntervalUseCase.ICallback>
    {
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        /// <summary>
        /// The callback is held in a field because the base class triggers DispatchSuccess later
        /// without passing it. Each ExecuteAsync replaces it.
        /// </summary>
        private ICallback _callback;

        /// <summary>
        /// Set measurement interval use case constructor
        /// </summary>
        /// <param name="popup">Popup</param>
        /// <param name="localization">Localization service</param>
        /// <param name="readSensorConfigUseCase">Use case to read sensor configuration</param>
        /// <param name="writeSensorConfigUseCase">Use case to write sensor configuration</param>
        public SetMeasurementIntervalUseCase(IPopupManager popup, ILocalization localization, ReadSensorConfigUseCase readSensorConfigUseCase, WriteSensorConfigUseCase writeSensorConfigUseCase)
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
        public System.Threading.Tasks.Task ExecuteAsync(EditSensorConfigUseCaseBase.Parameter parameters, ICallback callback = null)
        {
            _callback = callback;
            return base.ExecuteAsync(parameters);
        }

        /// <inheritdoc />
        protected override System.Func<Common.DataModels.Models.SensorConfigData, DialogClosedEventHandler, Task> GetEditConfigPopup() => (config, closed) => _popup.ShowSetMeasurementIntervalPopupAsync(config, closed);

        protected override void DispatchSuccess(AssetExtendedResponse assetExtendedResponse)
        {
            // The popup task is discarded, so this method returns before the user chooses and
            // popup errors go unobserved.
            _ = _popup.ShowMessageAsync(_localization.GetString("Text_LoadMeasurement"), _localization.GetString("Text_WriteConfigSuccess"), _localization.GetString("Button_Skip"), _localization.GetString("Text_Load"),
                (DialogResult dialogResult) =>
                {
                    // Right is the Load button. Skip and any other result count as declining.
                    bool isLoadMeasurementsRequested = dialogResult == DialogResult.Confirm;
                    // The callback is notified before Stop so that a caller wanting to load
                    // measurements can still use the connection that KeepConnection left open.
                    _callback?.OnSetMeasurementIntervalSuccess(isLoadMeasurementsRequested);

                    if (!isLoadMeasurementsRequested)
                    {
                        // The connection is released only when no load follows. Otherwise it stays
                        // open for the measurement load.
                        Stop();
                    }
                });
        }

        /// <inheritdoc />
        protected override bool KeepConnection => true;

        /// <summary>
        /// Callback
        /// </summary>
        public interface ICallback
        {
            /// <summary>
            /// Callback success
            /// </summary>
            /// <param name="isLoadMeasurementsRequested">Flag that indicates if load measurements was requested</param>
            void OnSetMeasurementIntervalSuccess(bool isLoadMeasurementsRequested);
        }
    }
}
