/*
 * Declares a job contract that reads the sensor configuration, sending status text and ending with
 * the config data; IsSupportedAsync lets a caller check a sensor type and firmware version first.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    namespace ReadConfig
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback>
        {
            Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion);
        }

        public class Parameter : SdkJobParameterBase
        {
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnStatusChanged(string status);

            void OnEnd(bool isSuccessful, string message, Result result);
        }

        public class Result
        {
            public SensorConfigData SensorConfig { get; set; }
        }
    }
}
