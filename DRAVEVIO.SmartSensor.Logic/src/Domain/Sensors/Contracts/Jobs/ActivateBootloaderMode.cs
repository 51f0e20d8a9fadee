
/*
 * Declares a job contract that takes only the common sensor parameters and reports just success
 * and a message when it ends.
 */
namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    namespace ActivateBootloaderMode
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback>
        {
        }

        public class Parameter : SdkJobParameterBase
        {
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnJobEnd(bool isSuccessful, string message);
        }
    }
}
