/*
 * Declares the device setup job contract: the parameter adds nothing to SdkJobParameterBase, and
 * the only callback reports success, whether the device is commissioned, and a message.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    namespace SetupDevice
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback>
        {
        }

        public class Parameter : SdkJobParameterBase
        {
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnEnd(bool isSuccessful, bool isCommissioned, string message);
        }
    }
}
