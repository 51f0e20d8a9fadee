/*
 * Changes a CoMo sensor's password. It authenticates with the old password from the parameter,
 * then resets authentication to the new one, and ends successfully only when both commands
 * succeed.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WritePassword;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs
{
    public class WritePasswordCoMoJob : SdkJobCoMoBase<Parameter, ICallback>, ISdkJob
    {
        private ICallback _callback;

        public WritePasswordCoMoJob([NotNull] ILocalization localization, [NotNull] IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Keeps the callback given to this run; OnEnd uses it to report the outcome without a
            // result object.
            _callback = callback;

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                // A null or empty OldPassword makes AuthenticateAsync fall back to the stored pass
                // key or the authentication ID.
                if (await AuthenticateAsync(parameter.OldPassword))
                {
                    if (await AuthenticateResetAsync(parameter.NewPassword))
                    {
                        await EndAsync(isSuccessful: true);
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
