/*
 * Pump jobs take over the SmartSensor command flow with the pump command set and act as their own
 * pump listener. SDK results arrive through the empty virtual handlers below, which subclasses
 * override.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Pump.Jobs
{
    /// <summary>
    /// Base for pump sensor jobs: the SmartSensor base commands plus the pump measurement read.
    /// </summary>
    public abstract class SdkJobPumpSensorBase<TParameter, TCallback> : SdkJobSmartSensorBase<TParameter, TCallback>, IPumpSensorListener
        where TParameter : SdkJobParameterBase
        where TCallback : ISdkJobCallback
    {
        /// <summary>
        /// Hands the base the pump command singleton, so the base commands run against the pump
        /// command set.
        /// </summary>
        protected SdkJobPumpSensorBase(ILocalization localization, IPopupManager popup)
            : base(localization, popup, PumpSensorCommands.Instance)
        {
        }

        /// <summary>
        /// Runs the pump measurement read through the base executor and passes this job as the
        /// listener; the second argument is always null here.
        /// </summary>
        protected async Task<PumpSensorMeasurementsResponse> ReadMeasurementsAsync(PumpSensorMeasurementsRequest request) =>
            await ExecuteCommandAsync(PumpSensorCommands.Instance.ReadMeasurements, null, this, request);

        /// <summary>
        /// Each listener handler does nothing by default, so a job overrides only the handlers for
        /// the reads it issues.
        /// </summary>
        public virtual void OnBatteryRead(float batteryVoltage)
        {
        }

        public virtual void OnSelfTestComplete(SmartSensorSelfTest result)
        {
        }

        public virtual void OnReadTrendOnDemandComplete(bool success)
        {
        }

        public virtual void OnResult(PumpSensorMeasurementsResponse result)
        {
        }
    }
}
