/*
 * Switches an Edwin sensor's operating mode after connecting and authenticating. Only deep sleep
 * needs a write: the nameplate is read, switched to deep sleep and written back. Any other
 * requested mode ends successfully right after authentication without sending anything. Status
 * changes and the outcome are forwarded to the callback.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangeOperatingMode;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    internal class ChangeOperatingModeEdwinJob : SdkJobEdwinBase<Parameter, ICallback>, ISdkJob
    {
        public ChangeOperatingModeEdwinJob(ILocalization localization, IPopupManager popup) :
              base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    // Deep sleep is applied through the nameplate. A null nameplate or a failed
                    // write means EndAsync is not called here.
                    if (parameter.OperatingMode == OperatingMode.DeepSleepMode)
                    {
                        var nameplate = await ReadNameplateAsync();
                        if (nameplate != null)
                        {
                            nameplate.ActivateDeepSleepMode();
                            if (await WriteNameplateAsync(nameplate))
                            {
                                await EndAsync(true);
                            }
                        }
                    }
                    else
                    {
                        // Other modes need no device write here, so success is reported directly.
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
