/*
 * Runs an authentication job against one SALT device. BeginAsync opens the device by its ID,
 * AuthenticateAsync checks the passkey from the parameter, and EndAsync(true) is called only when
 * both report success. The callback is kept in a field so that OnEnd can report the outcome to the
 * caller.
 */
using System.Threading.Tasks;

using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using AuthenticateJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SALT.Base.Jobs
{
    public class AuthenticateSaltJob : SdkJobSaltBase<AuthenticateJob.Parameter, AuthenticateJob.ICallback>, AuthenticateJob.ISdkJob
    {
        /// <summary>
        /// Set from the callback argument of ExecuteJobAsync. OnEnd reads this field rather than
        /// the base Callback property, so it stays null until the job has been executed.
        /// </summary>
        private AuthenticateJob.ICallback _callback;

        public AuthenticateSaltJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        { }

        protected override async Task ExecuteJobAsync(AuthenticateJob.Parameter parameter, AuthenticateJob.ICallback callback = null)
        {
            // Stored before the first await, so any later OnEnd call for this run sees the
            // caller's callback.
            _callback = callback;
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync(parameter.Passkey))
                {
                    await EndAsync(true);
                }
            }
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            // Base handling runs before the caller is notified. The null-conditional call skips
            // notification when no callback was supplied.
            base.OnEnd(device, isSuccessful, message);

            _callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
