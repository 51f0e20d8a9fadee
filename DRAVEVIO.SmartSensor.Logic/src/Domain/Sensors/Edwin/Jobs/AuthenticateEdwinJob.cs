/*
 * Connects to an Edwin sensor by device ID and authenticates with the passkey from the parameter,
 * ending successfully only if both steps pass. The callback is kept in its own field so that OnEnd
 * can report the outcome after the base handling.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using PasswordParam = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate.Parameter;
using PasswordCallback = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate.ICallback;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    public class AuthenticateEdwinJob : SdkJobEdwinBase<PasswordParam, PasswordCallback>, ISdkJob
    {
        private PasswordCallback _callback;

        public AuthenticateEdwinJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(PasswordParam parameter, PasswordCallback callback = null)
        {
            // Stored before any connection step so OnEnd can report through it.
            _callback = callback;
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync(parameter.Passkey))
                {
                    await EndAsync(true);
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // The base handling runs before the callback is told the outcome.
            base.OnEnd(device, isSuccessful, message);

            _callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
