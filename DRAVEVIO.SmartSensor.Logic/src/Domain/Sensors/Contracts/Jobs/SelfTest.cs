/*
 * Declares the self-test job contract: the parameter chooses whether a new test is triggered and
 * may carry a firmware version, and the single end callback delivers the outcome with a feature
 * request holding the self-test data.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    namespace SelfTest
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback>
        {
        }

        public class Parameter : SdkJobParameterBase
        {
            public bool TriggerNewTest { get; set; }

            public string FirmwareVersion { get; set; }
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnJobEnd(bool isSuccessful, string message, Result result);
        }

        public class Result
        {
            public SensorFeatureRequest SelfTestFeature { get; set; }
        }
    }
}
