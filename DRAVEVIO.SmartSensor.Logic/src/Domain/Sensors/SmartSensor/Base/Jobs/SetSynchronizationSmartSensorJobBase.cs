/*
 * Base class for jobs that turn speed synchronization on or off on a SmartSensor. The job
 * connects, authenticates and sends a SmartSensorSpeedSync request, then ends the job as
 * successful. OnEnd reports to the callback given to ExecuteJobAsync. That callback is kept in a
 * field because the base class calls OnEnd later, without the argument. Subclasses supply three
 * things: the sensor type written into the request, the feature request returned on success, and
 * the support check.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SetSynchronization;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs
{
    using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
    using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
    using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SetSynchronization;
    using System;
    using System.Threading.Tasks;
    using DRAVEVIO.SmartSensor.Logic.Contracts;
    using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base;
    using DRAVEVIO.SmartSensor.Common.DataModels.Models;
    using DRAVEVIO.SmartSensor.Common.Utils.Basic;
    using DRAVEVIO.SmartSensor.Common.DataModels.Requests;

    public abstract class SetSynchronizationSmartSensorJobBase
        : SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
    {
        /// <summary>
        /// Seconds added to the current time, so the sync timestamp lies two minutes ahead.
        /// </summary>
        private const int TwoMinutesDelaySecs = 120;

        private ICallback _callback;
     
        public abstract Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion);
        protected abstract SensorFeatureRequest BuildSynchronizationFeature();
        protected abstract SpeedSyncSensorType GetSensorType();

        public SetSynchronizationSmartSensorJobBase(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Stored so OnEnd, called later by the base class, can reach the caller's callback.
            _callback = callback;

            // Each step gates the next. If one returns false, this method never calls EndAsync
            // itself.
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    // Timestamp is the UTC epoch seconds now plus 120; at 1,000,000 it becomes
                    // 1,000,120. MotorSensorMAC takes the master sensor's MAC from the parameter.
                    var request = new SmartSensorSpeedSync
                    {
                        SensorType = GetSensorType(),
                        Enable = parameter.Enable,
                        Timestamp = (int)DateUtils.GetUtcEpochSecondsNow() + TwoMinutesDelaySecs,
                        MotorSensorMAC = parameter.MasterSensorMAC
                    };

                    if (await SetSyncSpeedAsync(request))
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(DRAVEVIO.Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            // The base handling runs first, before the callback is informed.
            base.OnEnd(device, isSuccessful, message);

            if (isSuccessful == true)
            {
                // The synchronization feature is built only on success; failures report a null
                // result.
                var result = new Result
                {
                    SynchronizationFeature = this.BuildSynchronizationFeature()
                };

                _callback?.OnJobEnd(isSuccessful, message, result);
            }
            else
            {
                _callback?.OnJobEnd(isSuccessful, message, null);
            }
        }

    }
}
