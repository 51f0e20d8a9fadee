/*
 * Declares the password change contract: the parameter carries the old and new password strings,
 * and the callback reports only success and a message.
 */
namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    namespace WritePassword
    {
        public interface ISdkJob : ISdkJob<Parameter, ICallback>
        {
        }

        public class Parameter : SdkJobParameterBase
        {
            public string OldPassword { get; set; }

            public string NewPassword { get; set; }
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnJobEnd(
                bool isSuccessful,
                string message);
        }
    }
}
