/*
 * Authenticates a CoMo sensor with a passkey supplied by the caller. It begins a session for the
 * sensor's device ID, authenticates with that passkey, and calls EndAsync(true) only when both
 * steps return true. The callback passed to ExecuteJobAsync is kept in a field so that OnEnd can
 * report the outcome to it.
 */
using System.Threading.Tasks;

using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs
{
    public class AuthenticateCoMoJob : SdkJobCoMoBase<Parameter, ICallback>, ISdkJob
    {
        private ICallback _callback;

        public AuthenticateCoMoJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Save the callback reference for the OnEnd() call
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
            base.OnEnd(device, isSuccessful, message);

            // Runs after the base OnEnd handling. When no callback was supplied, the outcome is
            // not reported to anyone.
            _callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
