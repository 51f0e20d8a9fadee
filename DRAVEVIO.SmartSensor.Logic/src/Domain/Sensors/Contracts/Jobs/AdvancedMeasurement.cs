/*
 * Declares a job contract whose callback receives the sensor state, object temperature and battery
 * percentage as they are read, and whose end call returns a result with the measurement data and a
 * raw-data request.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    namespace AdvancedMeasurement
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback>
        {
            /// <summary>
            /// Besides the shared execute and cancel calls, the caller can push the running job on
            /// to its next state.
            /// </summary>
            void GoNextState();
        }

        public class Parameter : SdkJobParameterBase
        {
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnStateRead(HandHeldSensorState state);

            void OnTemperatureRead(ObjectTemperature temperature);

            void OnBatteryPercentageRead(byte batteryPercentage);

            void OnJobEnd(bool isSuccessful, string message, Result result);
        }

        public class Result
        {
            public MeasurementData MeasurementData { get; set; }

            public TimeBasedKPIRequest RawDataRequest { get; set; }
        }
    }
}
