/*
 * Declares the callbacks every job shares: an authentication error and a generated aid value.
 */
namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    public interface ISdkJobCallback
    {
        void OnAuthError();

        void OnAidGenerated(string aid);
    }
}
