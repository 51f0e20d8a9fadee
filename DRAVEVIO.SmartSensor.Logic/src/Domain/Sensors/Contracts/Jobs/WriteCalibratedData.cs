/*
 * Declares the calibration write contract: the parameter carries a measured current as a float,
 * and the callback reports status text and then ends with calibrated data.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    namespace WriteCalibratedData
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback>
        {
        }

        public class Parameter : SdkJobParameterBase
        {
            public float MeasuredCurrent { get; set; }
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnStatusChanged(string status);

            void OnEnd(bool isSuccessful, string message, SensorCalibratedData calibratedData);
        }
    }
}
