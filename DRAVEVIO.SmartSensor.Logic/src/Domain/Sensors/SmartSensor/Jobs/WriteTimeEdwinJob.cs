/*
 * Sets the clock of a sensor handled through the Edwin job base. The sequence is connect,
 * authenticate, then WriteTimeAsync, and the job ends as successful only if each step succeeds.
 * The callback given to ExecuteJobAsync is stored so OnEnd can report the outcome.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteTime;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Jobs
{
    public class WriteTimeEdwinJob
        : SdkJobEdwinBase<Parameter, ICallback>, ISdkJob
    {
        private ICallback _callback;

        public WriteTimeEdwinJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Kept because OnEnd is called later by the base class, without the callback argument.
            _callback = callback;

            if (await BeginAsync(parameter.SensorInfo.DeviceID) == true)
            {
                if (await AuthenticateAsync() == true)
                {
                    // A false result leaves the job without a success end from this method.
                    var success = await WriteTimeAsync();
                    if (success == true)
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(DRAVEVIO.Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            // Null when the caller passed no callback, in which case the outcome is not reported.
            _callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
