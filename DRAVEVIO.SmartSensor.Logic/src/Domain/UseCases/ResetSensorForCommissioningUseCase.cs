/*
 * Runs a factory reset through the wrapped reset use case and turns its two outcomes into this
 * class's commissioning callbacks. ExecuteAsync stores the caller's callback, then passes itself
 * as the reset's callback, so the explicit ResetSensorDataUseCase.ICallback members forward
 * success and failure to the stored one. The reset is always requested without popups and with
 * AutoConnectionClose off.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ResetSensorData;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Factory resets a sensor before it is commissioned, keeping the connection open for the
    /// steps after it.
    /// </summary>
    public class ResetSensorForCommissioningUseCase : IUseCase<ResetSensorForCommissioningUseCase.Parameters, ResetSensorForCommissioningUseCase.ICallback>, ResetSensorDataUseCase.ICallback
    {
        private readonly ResetSensorDataUseCase _resetSensorDataUseCase;
        /// <summary>
        /// Set on each ExecuteAsync and read by the forwarding members when the reset reports, so a
        /// second run started before the first ends sends the first run's outcome to the newer
        /// callback.
        /// </summary>
        private ICallback _callback;

        public ResetSensorForCommissioningUseCase(ResetSensorDataUseCase resetSensorDataUseCase)
        {
            _resetSensorDataUseCase = resetSensorDataUseCase;
        }

        public Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            // Support is checked for the factory reset type only, so a sensor that offers other
            // reset kinds but not this one gives false.
            return _resetSensorDataUseCase.IsSupportedAsync(sensorTypeKey, ResetType.FactoryReset, firmwareVersion);
        }

        public async Task ExecuteAsync(Parameters parameter, ICallback callback = null)
        {
            // Stored before the reset starts, because the forwarding members below read it as soon
            // as the reset reports.
            _callback = callback;
            await _resetSensorDataUseCase.ExecuteAsync(new ResetSensorDataUseCase.Parameter
            {
                WithoutAsset = parameter.SensorInfo,
                ResetType = ResetType.FactoryReset,
                AutoConnectionClose = false,
                ShowPopups = false
            }, this);
        }

        public void Stop()
        {
            _resetSensorDataUseCase.Stop();
        }

        /// <summary>
        /// With no callback given, the outcome is dropped.
        /// </summary>
        void ResetSensorDataUseCase.ICallback.OnResetSensorSuccess() => _callback?.OnResetSensorForCommissioningSuccess();

        void ResetSensorDataUseCase.ICallback.OnResetSensorFail(string message) => _callback?.OnResetSensorForCommissioningFail(message);

        public class Parameters
        {
            public ISensorInformation SensorInfo { get; set; }
        }

        public interface ICallback
        {
            void OnResetSensorForCommissioningSuccess();
            void OnResetSensorForCommissioningFail(string message);
        }
    }
}
