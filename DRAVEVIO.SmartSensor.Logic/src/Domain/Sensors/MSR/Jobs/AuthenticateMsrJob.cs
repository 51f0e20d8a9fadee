/*
 * Runs the authentication job for an MSR sensor. ExecuteJobAsync keeps the caller's callback,
 * begins a session for parameter.SensorInfo.DeviceID, authenticates, and ends the job with the
 * default end-event dispatch once both steps succeed. OnEnd runs the base end handling and then
 * passes the outcome to the stored callback, so the field links the two methods.
 */
using System.Diagnostics.CodeAnalysis;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate;
using System.Threading.Tasks;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.SdkJobBase<
    DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate.Parameter,
    DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate.ICallback>.DispatchEndEvent;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Jobs
{
    [SuppressMessage("Roslyn", "CA1034")]
    public class AuthenticateMsrJob : SdkJobMsrBase<Parameter, ICallback>, ISdkJob
    {
        /// <summary>
        /// Set at the start of every run. A later run on the same instance replaces it, and OnEnd
        /// reports to whichever callback was stored last.
        /// </summary>
        private ICallback _callback;

        public AuthenticateMsrJob(ILocalization localization, IPopupManager popup, IConnectivityManager connectivity) : base(localization, popup, connectivity)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _callback = callback;

            var isBeginSuccess = await BeginAsync(parameter.SensorInfo.DeviceID);

            if (isBeginSuccess)
            {
                var isAuthenticateSuccess = await AuthenticateAsync();

                if (isAuthenticateSuccess)
                {
                    await EndAsync(true, dispatchEndEvent: Default);
                }
            }
        }
        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            base.OnEnd(device, isSuccessful, message);
            // The callback parameter defaults to null, so the null-conditional call skips
            // reporting when no callback was given.
            _callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
