/*
 * Changes a SmartSensor password. The job connects, authenticates with the old password and sends
 * both passwords in an AuthenticateResetRequest. It ends the job only after the reset succeeds.
 * The callback passed to ExecuteJobAsync is stored for OnEnd.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WritePassword;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs
{
    public class WritePasswordSmartSensorJob
        : SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
    {
        private ICallback _callback;

        public WritePasswordSmartSensorJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _callback = callback;

            if (await BeginAsync(parameter.SensorInfo.DeviceID) == true)
            {
                // Authenticates with the current (old) password instead of the default.
                if (await AuthenticateAsync(parameter.OldPassword) == true)
                {
                    // Each password is parsed as an unsigned 16-bit value, then reinterpreted as
                    // short. For example, 40000 is sent as -25536, with the same 16 bits.
                    var passwords = new AuthenticateResetRequest
                    {
                        OldPassword = (short)ParseUtils.ParseUShort(parameter.OldPassword),
                        NewPassword = (short)ParseUtils.ParseUShort(parameter.NewPassword),
                    };

                    if (await AuthenticateResetAsync(passwords) == true)
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(DRAVEVIO.Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            // Uses the stored callback, which stays null when the caller passed none.
            _callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
