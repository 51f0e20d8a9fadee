/*
 * Declares the config write contract: the parameter carries the config, callbacks report status
 * and end with a config value, and support is checked asynchronously by sensor type and firmware
 * version.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    namespace WriteConfig
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback>
        {
            Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion);
        }

        public class Parameter : SdkJobParameterBase
        {
            public SensorConfigData SensorConfig { get; set; }
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnStatusChanged(string status);

            void OnEnd(bool isSuccessful, string message, SensorConfigData sensorConfig);
        }
    }
}
