/*
 * Connects to a sensor by device ID and authenticates it with the passkey from the parameter. It
 * then reports only success or failure and a message to the caller's callback.
 */
using System;
using System.Threading.Tasks;

using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate;
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs
{
    public class AuthenticateSmartSensorJob: SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
    {
        private ICallback _callback;

        public AuthenticateSmartSensorJob(
            ILocalization localization,
            IPopupManager popup): base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Kept in a field because OnEnd receives no callback; OnEnd reports to the value
            // stored by the latest run.
            _callback = callback;

            // Each awaited step returns a bool, and EndAsync(true) is reached only when both
            // connecting and authenticating succeed.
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
            base.OnEnd(device, isSuccessful, message);

            _callback?.OnJobEnd(isSuccessful, message);
        }

    }
}
