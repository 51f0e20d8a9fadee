/*
 * Base for jobs that talk to generic CoMo sensors. Each protected helper runs one generic CoMo SDK
 * command through ExecuteCommandAsync with a flow event and this object as listener, so SDK
 * notifications reach the On* methods below. Those handlers are empty virtuals, so derived jobs
 * override only the ones they need. The write jobs call these helpers between
 * BeginAsync/AuthenticateAsync and EndAsync.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.CustomFlowEvents;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using CoMoBatteryMonitoringMatrix = DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models.CoMoBatteryMonitoringMatrix;
using CoMoTagConfig = DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models.CoMoTagConfig;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Generic.Jobs
{
    public abstract class SdkJobCoMoGenericBase<TParameter, TCallback> : SdkJobCoMoBase<TParameter, TCallback>, 
        ICoMoGenericListener 
        where TParameter : SdkJobParameterBase
        where TCallback : ISdkJobCallback

    {
        public SdkJobCoMoGenericBase(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        #region Read measurement
        protected async Task<CoMoGenericMeasurementsResponse> ReadMeasurementsAsync(CoMoMeasurementsRequest request)
        {
            // No flow event is passed for measurement reads, unlike the other helpers, so this
            // command raises no status text of its own.
            return await ExecuteCommandAsync(CoMoGenericCommands.Instance.ReadMeasurements,
                null, this, request);
        }
        #endregion

        #region Read nameplate

        protected async Task<CoMoGenericNameplate> ReadNameplateAsync()
        {
            // Passing this as listener lets derived jobs receive OnNameplateRead or
            // OnNoNameplateSet by overriding them.
            return await ExecuteCommandAsync(CoMoGenericCommands.Instance.ReadNameplate,
                ReadingNameplateEvent, this);
        }
        #endregion

        protected async Task<CoMoTagConfig> ReadConfigAsync()
        {
            return await ExecuteCommandAsync(CoMoGenericCommands.Instance.ReadConfig,
                ReadingConfig, this);
        }

        protected async Task<bool> WriteConfigAsync(CoMoTagConfig config)
        {
            // The boolean result is what WriteConfigCoMoGenericJob checks before calling
            // EndAsync(true).
            return await ExecuteCommandAsync(CoMoGenericCommands.Instance.WriteConfig,
                WriteConfig, this, config);
        }

        protected async Task<bool> WriteNameplateAsync(CoMoGenericNameplate nameplate)
        {
            // WriteNameplateCoMoGenericJob likewise calls EndAsync(true) only when this returns
            // true.
            return await ExecuteCommandAsync(CoMoGenericCommands.Instance.WriteNameplate, 
                WriteNameplateEvent, this, nameplate);
        }

        protected async Task<DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models.CoMoRawData> ReadRawDataAsync(DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models.CoMoRawDataRequest request)
        {
            // Uses the raw data types from the CoMo Base models namespace, named in full in the
            // signature.
            return await ExecuteCommandAsync(CoMoGenericCommands.Instance.ReadRawData, ReadingRawDataEvent, this, request);
        }

        /// <summary>
        /// The listener handlers from here down do nothing by default; a derived job overrides only
        /// those it relies on.
        /// </summary>
        public virtual void OnNameplateRead(CoMoGenericNameplate nameplate)
        {
        }

        public virtual void OnNameplateWriteSuccess()
        {
        }

        public virtual void OnNoNameplateSet()
        {
        }

        public virtual void OnConfigRead(CoMoTagConfig config)
        {
        }

        public virtual void OnConfigWrite()
        {
        }

        public virtual void OnResultUpToDate(CoMoGenericMeasurementsResponse measurements)
        {
            // Do nothing
        }

        public virtual void OnBatteryMatrixRead(CoMoBatteryMonitoringMatrix batteryMonitoringMatrix)
        {

        }

        public virtual void OnReadTrendOnDemandComplete(bool isSuccess)
        {

        }

        /// <summary>
        /// Override to receive the measurement result of a ReadMeasurementsAsync call.
        /// </summary>
        public virtual void OnResult(CoMoGenericMeasurementsResponse result)
        {
        }

        public virtual void OnTrendStart(int expectedCount)
        {
        }

        /// <summary>
        /// Override to follow trend reading as it advances from current to total.
        /// </summary>
        public virtual void OnTrendProgress(int current, int total)
        {
        }

        public virtual void OnTrendEnd(IEnumerable<CoMoGenericTrendData> trends)
        {
        }

        public virtual void OnTrendOnDemandRead(CoMoGenericTrendData trend)
        {
        }
    }
}
