/*
 * Connects the handheld advanced-measurement SDK job to the screen. The base runs the job, and
 * this class, as the job's callback, turns the job's reports into calls on the screen's callback.
 * GoNextState lets the screen move the job on. When the job ends successfully, the measurement
 * data and raw data are posted for the asset before success is reported. An unsuccessful end goes
 * to OnMeasurementFail with the job's message.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using IJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.AdvancedMeasurement.ISdkJob;
using JobResult = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.AdvancedMeasurement.Result;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Runs the handheld's guided measurement: forwards its states, errors, warnings, temperature
    /// and battery, advances it on the user's request, and posts the measurement and raw data at
    /// the end.
    /// </summary>
    public class AdvancedMeasurementUseCase : SdkBaseUseCase<IJob, AdvancedMeasurementUseCase.Parameter, AdvancedMeasurementUseCase.ICallback>,
        Sensors.Contracts.Jobs.AdvancedMeasurement.ICallback
    {
        private readonly PostMeasurementsUseCase _postMeasurementsUseCase;
        private readonly PostRawDataUseCase _postRawDataUseCase;

        public AdvancedMeasurementUseCase(PostMeasurementsUseCase postMeasurementsUseCase, PostRawDataUseCase postRawDataUseCase)
        {
            _postMeasurementsUseCase = postMeasurementsUseCase;
            _postRawDataUseCase = postRawDataUseCase;
        }

        /// <summary>
        /// Running the use case only starts the SDK job through the base.
        /// </summary>
        protected override Task ExecuteUseCaseAsync() => ExecuteSdkJobAsync();

        /// <summary>
        /// OnJobEnd also uses this, so every unsuccessful job end reaches the screen as
        /// OnMeasurementFail.
        /// </summary>
        protected override void OnFail(string error) => Callback?.OnMeasurementFail(error);

        /// <summary>
        /// Does nothing while no job is set.
        /// </summary>
        public void GoNextState() => SdkJob?.GoNextState();

        /// <summary>
        /// Each state report produces one callback. An error takes precedence over a warning, and
        /// the state itself is forwarded only when both are clear.
        /// </summary>
        void Sensors.Contracts.Jobs.AdvancedMeasurement.ICallback.OnStateRead(HandHeldSensorState state)
        {
            if (state.Error != ErrorState.NoError)
                Callback?.OnMeasurementErrorState(state.Error);
            else if (state.Warning != WarningCode.None)
                Callback?.OnMeasurementWarningState(state.Warning);
            else
                Callback?.OnMeasurementStateChanged(state.State);
        }

        void Sensors.Contracts.Jobs.AdvancedMeasurement.ICallback.OnTemperatureRead(ObjectTemperature temperature) => Callback?.OnMeasurementTemperatureRead(temperature);

        void Sensors.Contracts.Jobs.AdvancedMeasurement.ICallback.OnBatteryPercentageRead(byte batteryPercentage) => Callback?.OnMeasurementBatteryPercentageRead(batteryPercentage);

        /// <summary>
        /// This is an async void interface callback, so the job does not wait for the posting
        /// below.
        /// </summary>
        async void Sensors.Contracts.Jobs.AdvancedMeasurement.ICallback.OnJobEnd(bool isSuccessful, string message, JobResult result)
        {
            if (!isSuccessful)
            {
                OnFail(message);
                return;
            }

            // Measurement data is posted and awaited first, then raw data. Without an asset
            // neither is posted, but success is still reported.
            if (Parameters.Asset != null && result?.MeasurementData != null)
                await _postMeasurementsUseCase.ExecuteAsync(new PostMeasurementsUseCase.Parameter { Asset = Parameters.Asset, MeasurementData = result.MeasurementData });
            if (Parameters.Asset != null && result?.RawDataRequest != null)
                await _postRawDataUseCase.ExecuteAsync(new PostRawDataUseCase.Parameter { Asset = Parameters.Asset, RawDataRequest = result.RawDataRequest });
            // The job hands over the measurement as MeasurementData, not as the device's own record.
            Callback?.OnMeasurementSuccess(null);
        }

        /// <summary>
        /// Has the same fields as the job's parameter, so it can be used wherever the job's
        /// parameter type is expected.
        /// </summary>
        public class Parameter : Sensors.Contracts.Jobs.AdvancedMeasurement.Parameter
        {
        }

        public interface ICallback
        {
            void OnMeasurementStateChanged(ShowOffState state);

            void OnMeasurementErrorState(ErrorState error);

            void OnMeasurementWarningState(WarningCode warning);

            void OnMeasurementTemperatureRead(ObjectTemperature temperature);

            void OnMeasurementBatteryPercentageRead(byte batteryPercentage);

            void OnMeasurementSuccess(HandHeldMeasurement measurement);

            void OnMeasurementFail(string message);
        }
    }
}
