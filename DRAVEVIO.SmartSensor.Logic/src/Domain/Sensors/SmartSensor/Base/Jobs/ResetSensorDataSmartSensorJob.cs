/*
 * Performs a factory reset on a sensor and reports the outcome to the callback passed into the
 * run. Only the factory-reset type is handled: other types throw before any connection, and
 * IsSupportedAsync returns false for them. For a factory reset, IsSupportedAsync asks the feature
 * table whether the sensor type at that firmware version has the EnableResetSensor feature.
 */
using System.Threading.Tasks;

using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ResetSensorData;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs
{
    public class ResetSensorDataSmartSensorJob: SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
    {
        private ICallback _callback;

        public ResetSensorDataSmartSensorJob(
            ILocalization localization,
            IPopupManager popup): base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Checked before the callback is stored or BeginAsync runs, so an unsupported type
            // never reaches the device.
            if (parameter.ResetType != ResetType.FactoryReset)
                throw new System.NotSupportedException();

            _callback = callback;

            // Connect, authenticate, reset: each bool result gates the next step.
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    if (await FactoryResetAsync())
                        await EndAsync(true);
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            _callback?.OnJobEnd(isSuccessful, message);
        }

        public async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, ResetType resetType, string firmwareVersion)
        {
            if (resetType == ResetType.FactoryReset)
            {
                return await SensorFeatureUtils.HasFeatureAsync(sensorTypeKey.SensorType, firmwareVersion, "EnableResetSensor");
            }
            return false;
        }
    }
}
