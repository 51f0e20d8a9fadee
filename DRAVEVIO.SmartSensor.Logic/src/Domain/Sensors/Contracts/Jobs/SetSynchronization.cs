/*
 * Declares the synchronization job contract. The parameter turns synchronization on or off against
 * a master sensor named by MAC and identifier. The end callback returns a feature request, and
 * support is checked asynchronously by sensor type and firmware version.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    namespace SetSynchronization
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback>
        {
            Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion);
        }

        public class Parameter : SdkJobParameterBase
        {
            public bool Enable { get; set; }

            public string MasterSensorMAC { get; set; }

            public string MasterSensorIdentifier { get; set; }
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnJobEnd(bool isSuccessful, string message, Result result);
        }

        public class Result
        {
            public SensorFeatureRequest SynchronizationFeature { get; set; }
        }
    }
}
