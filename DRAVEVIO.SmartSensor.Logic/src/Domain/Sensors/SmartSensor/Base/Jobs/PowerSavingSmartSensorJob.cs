/*
 * Applies a power-saving configuration to a sensor: it connects, authenticates, writes the current
 * time, sets the time zone from the parameter's UTC offset, then maps the requested config to the
 * SDK model and writes it. Each step returns a bool and the next runs only if it succeeded, so
 * EndAsync(true) is reached only when all five pass. The outcome goes to the base class Callback
 * rather than to the callback argument.
 */
using System.Threading.Tasks;

using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.PowerSaving;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.PowerSaving;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs
{
    public class PowerSavingSmartSensorJob: SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
    {
        private readonly PowerSavingConfigMapperSmartSensor _powerSavingMapper;

        public PowerSavingSmartSensorJob(
            ILocalization localization,
            IPopupManager popup,
            PowerSavingConfigMapperSmartSensor powerSavingMapper): base(localization, popup)
        {
            _powerSavingMapper = powerSavingMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    if (await WriteTimeAsync())
                    {
                        if (await SetTimeZoneAsync(parameter.UtcOffset))
                        {
                            // Mapping happens only after the clock and time zone are written, so a
                            // failed earlier step skips it.
                            var powerSavingConfig = _powerSavingMapper.Map(parameter.PowerSavingConfig);

                            if (await SetPowerSavingConfigAsync(powerSavingConfig))
                            {
                                await EndAsync(true);
                            }
                        }
                    }
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
