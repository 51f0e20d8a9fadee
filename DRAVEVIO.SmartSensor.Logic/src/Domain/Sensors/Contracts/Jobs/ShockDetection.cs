/*
 * Declares the shock detection job contract: the parameter carries a firmware version, and the end
 * callback returns a result holding a feature request and a status.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    namespace ShockDetection
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback>
        {
        }

        public class Parameter : SdkJobParameterBase
        {
            public string FirmwareVersion { get; set; }
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnJobEnd(bool isSuccessful, string message, Result result);
        }

        /// <summary>
        /// NotSupported is the first member and therefore the default value, so a new Result
        /// reports NotSupported until Status is set.
        /// </summary>
        public enum ResultStatus
        {
            NotSupported,
            DamageDetected,
            NoDamage,
            Error
        }

        public class Result
        {
            public SensorFeatureRequest ShockDetectionFeature { get; set; }

            public ResultStatus Status { get; set; }
        }
    }
}
