
/*
 * Declares a job contract with no extra parameters; status text arrives while it runs, and the end
 * call tells a stopped job apart from success or failure.
 */
namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    namespace Purge
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback>
        {
        }

        public class Parameter : SdkJobParameterBase
        {
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnStatusChanged(string status);

            void OnJobEnd(bool isSuccessful, bool isStopped, string message);
        }
    }
}
