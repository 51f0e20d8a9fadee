/*
 * Plugs the triaxial raw data popup into EditSensorConfigUseCaseBase, which drives reading and
 * writing the configuration, and adds a success message and callback at its end. ExecuteAsync
 * stores the callback before handing the parameters to the base, whose run ends in the
 * DispatchSuccess override that reports to it.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor
{
    /// <summary>
    /// Lets the user switch the sensor's triaxial raw data reading in its configuration.
    /// </summary>
    public class ConfigureTriAxisRawDataUseCase : EditSensorConfigUseCaseBase, IUseCase<EditSensorConfigUseCaseBase.Parameter, ConfigureTriAxisRawDataUseCase.ICallback>
    {
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private ICallback _callback;

        public ConfigureTriAxisRawDataUseCase(IPopupManager popup, ILocalization localization, ReadSensorConfigUseCase readSensorConfigUseCase, WriteSensorConfigUseCase writeSensorConfigUseCase)
            : base(readSensorConfigUseCase, writeSensorConfigUseCase)
        {
            _popup = popup;
            _localization = localization;
        }

        public Task ExecuteAsync(EditSensorConfigUseCaseBase.Parameter parameters, ICallback callback = null)
        {
            // Stored first, because the base's run ends in DispatchSuccess, which reads it.
            _callback = callback;
            return base.ExecuteAsync(parameters);
        }

        /// <summary>
        /// The returned function hands the configuration and the close handler straight to the
        /// popup manager.
        /// </summary>
        protected override Func<SensorConfigData, DialogClosedEventHandler, Task> GetEditConfigPopup() => (config, closed) => _popup.ShowConfigureTriAxisRawDataPopupAsync(config, closed);

        /// <summary>
        /// The message is not awaited, so the callback is called without waiting for it.
        /// </summary>
        protected override void DispatchSuccess(AssetExtendedResponse assetExtendedResponse)
        {
            _popup.ShowSuccessMessageAndAutoHideAsync(_localization.GetString("Text_ConfigureTriAxisRawDataSuccess"));
            _callback?.OnConfigureTriAxisRawDataSuccess();
        }

        public interface ICallback
        {
            void OnConfigureTriAxisRawDataSuccess();
        }
    }
}
