/*
 * Changes a SALT device password: after connecting, it authenticates with the old password and
 * sends the new one through AuthenticateReset. It ends successfully only if both steps succeed.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WritePassword;
using DRAVEVIO.SmartSensor.Logic.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SALT.Base.Jobs
{
    public class WritePasswordSaltJob : SdkJobSaltBase<Parameter, ICallback>, ISdkJob
    {
        private ICallback _callback;
        public WritePasswordSaltJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Keeps the callback argument because OnEnd reports through this field rather than the
            // inherited Callback. If no callback is passed, the end goes unreported.
            _callback = callback;
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                // An empty OldPassword makes AuthenticateAsync fall back to the sensor info
                // passkey or ID.
                if (await AuthenticateAsync(parameter.OldPassword))
                {
                    if (await AuthenticateResetAsync(parameter.NewPassword))
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            _callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
