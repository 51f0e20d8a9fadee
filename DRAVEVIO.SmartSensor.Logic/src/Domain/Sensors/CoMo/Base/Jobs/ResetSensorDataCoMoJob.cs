/*
 * Performs a factory reset on a CoMo sensor. Any other reset type is rejected up front. The job
 * then begins a session, authenticates and sends the flag from GetFactoryResetFlag, ending
 * successfully only if the reset call returns true. IsSupportedAsync lets callers check beforehand
 * whether a sensor type and firmware version allow the reset.
 */
using System;
using System.Threading.Tasks;

using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ResetSensorData;
using DRAVEVIO.SmartSensor.Logic.Utils;

using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ResetSensorData.ResetType;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs
{
    public class ResetSensorDataCoMoJob : SdkJobCoMoBase<Parameter, ICallback>, ISdkJob
    {
        private ICallback _callback;

        public ResetSensorDataCoMoJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // This check comes before the callback is stored or any session is begun.
            if (parameter.ResetType != FactoryReset)
                throw new NotSupportedException();

            // Save the callback reference for the OnEnd() call
            _callback = callback;

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    if (await FactoryResetAsync(GetFactoryResetFlag()))
                        await EndAsync(true);
                }
            }
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            _callback?.OnJobEnd(isSuccessful, message);
        }

        public async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, ResetType resetType, string firmwareVersion)
        {
            // Any reset other than a factory reset answers false without a lookup. A factory reset
            // depends on the EnableResetSensor feature for the given sensor type and firmware
            // version.
            return resetType == FactoryReset
                ? await SensorFeatureUtils.HasFeatureAsync(sensorTypeKey.SensorType, firmwareVersion, "EnableResetSensor")
                : false;
        }

        /// <summary>
        /// Derived jobs can override this to send another flag, and ExecuteJobAsync calls it once
        /// per run.
        /// </summary>
        protected virtual CoMoFactoryResetFlag GetFactoryResetFlag()
        {
            // Enable all resets
            return CoMoFactoryResetFlag.All;
        }
    }
}
