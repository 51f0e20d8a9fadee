/*
 * Sets the SmartSensor clock by connecting, authenticating and calling WriteTimeAsync. It ends the
 * job as successful only when all three succeed. OnEnd forwards the outcome to the base class's
 * Callback.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteTime;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs
{
    public class WriteTimeSmartSensorJob
        : SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
    {
        public WriteTimeSmartSensorJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // If any step returns false, this method does not end the job itself.
            if (await BeginAsync(parameter.SensorInfo.DeviceID) == true)
            {
                if (await AuthenticateAsync() == true)
                {
                    if (await WriteTimeAsync() == true)
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(DRAVEVIO.Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
