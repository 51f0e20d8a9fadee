/*
 * Sets the operating mode of a CoMo sensor. It begins a session for the device ID, authenticates,
 * translates the app's operating mode to a CoMo mode and writes it, calling EndAsync(true) only
 * when every step returns true. Status changes and the final outcome are forwarded to the Callback
 * property.
 */
using System;
using System.Threading.Tasks;

using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangeOperatingMode;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs
{
    public class ChangeOperatingModeCoMoJob : SdkJobCoMoBase<Parameter, ICallback>, ISdkJob
    {
        public ChangeOperatingModeCoMoJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    CoMoOperatingMode mode = ToCoMoOperatingMode(parameter.OperatingMode);
                    // If the mode change returns false, EndAsync(true) is skipped and this method
                    // reports nothing itself.
                    if (await ChangeOperatingModeAsync(mode))
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        /// <summary>
        /// Each mode maps to the CoMo mode of the same number. Any value outside these four throws
        /// NotSupportedException before anything is sent to the sensor.
        /// </summary>
        private CoMoOperatingMode ToCoMoOperatingMode(OperatingMode operatingMode)
        {
            return operatingMode switch
            {
                OperatingMode.StandardMode => CoMoOperatingMode.Normal,
                OperatingMode.FlightMode => CoMoOperatingMode.Flight,
                OperatingMode.ArmedMode => CoMoOperatingMode.Armed,
                OperatingMode.DeepSleepMode => CoMoOperatingMode.DeepSleep,
                _ => throw new NotSupportedException(),
            };
        }

        /// <summary>
        /// Each status text goes straight to the callback, and it is dropped when there is no
        /// callback.
        /// </summary>
        protected override void OnStatusChanged(Connectivity.SDK.Core.Model.Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        /// <summary>
        /// The outcome is reported at once, with no pause and no call to the base OnEnd.
        /// </summary>
        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
