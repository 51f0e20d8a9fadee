/*
 * Declares a job contract for a factory or trend reset; IsSupportedAsync takes the reset type too,
 * so support can be checked per reset kind, sensor type and firmware version before the job runs.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    namespace ResetSensorData
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback>
        {
            Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, ResetType resetType, string firmwareVersion);
        }

        public enum ResetType
        {
            FactoryReset,
            TrendReset
        }

        public class Parameter : SdkJobParameterBase
        {
            public ResetType ResetType { get; set; }
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnJobEnd(bool isSuccessful, string message);
        }
    }
}
