/*
 * Wraps the pump sensor's device commands as awaitable helpers for derived jobs, and supplies
 * empty listener callbacks for those jobs to override. Each helper calls the inherited
 * ExecuteCommandAsync with four type arguments: the device type, the listener interface, the
 * request type and the result type. The value arguments are a command from the shared
 * CoMoPumpCommands instance, an optional flow event, this instance and, for most helpers, a
 * request. Measurements and nameplate commands use the pump device type, while config and raw data
 * commands use the base CoMo device type. Derived code gets the result as the awaited value of the
 * helper.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.CustomFlowEvents;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Jobs
{
    /// <summary>
    /// Base for pump sensor jobs. Each command helper passes this instance as the listener, so
    /// derived jobs receive device results by overriding the empty listener methods below.
    /// </summary>
    public abstract class SdkJobCoMoPumpBase<TParameter, TCallback>
        : SdkJobCoMoBase<TParameter, TCallback>
        , ICoMoPumpListener
        where TParameter : SdkJobParameterBase
        where TCallback : ISdkJobCallback
    {
        /// <summary>
        /// Holds no state of its own; the localization and popup services go straight to the CoMo
        /// base job.
        /// </summary>
        public SdkJobCoMoPumpBase(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        /// <summary>
        /// Passes no flow event, unlike the other helpers, so no custom status is raised while
        /// measurements are read.
        /// </summary>
        protected async Task<CoMoPumpMeasurementsResponse> ReadMeasurementsAsync(CoMoMeasurementsRequest request)
        {
            return await ExecuteCommandAsync<
                CoMoPumpDeviceType,
                IReadMeasurementsListener,
                CoMoMeasurementsRequest,
                CoMoPumpMeasurementsResponse>
                (CoMoPumpCommands.Instance.ReadMeasurements, null, this, request);

        }

        /// <summary>
        /// Raises ReadingNameplateEvent during the read and returns the same nameplate type that
        /// OnNameplateRead and OnNoNameplateSet receive.
        /// </summary>
        protected async Task<CoMoPumpNameplate> ReadNameplateAsync(CoMoPumpNameplateReadRequest request)
        {
            return await ExecuteCommandAsync<
                CoMoPumpDeviceType,
                IReadNameplateListener,
                CoMoPumpNameplateReadRequest,
                CoMoPumpNameplate>
                (CoMoPumpCommands.Instance.ReadNameplate, CustomFlowEvents.ReadingNameplateEvent, this, request);
        }

        /// <summary>
        /// Callers get back only a bool from the write, not the nameplate they sent.
        /// </summary>
        protected async Task<bool> WriteNameplateAsync(CoMoPumpNameplateWriteRequest request)
        {
            return await ExecuteCommandAsync<
               CoMoPumpDeviceType,
               IWriteNameplateListener,
               CoMoPumpNameplateWriteRequest,
               bool>
               (CoMoPumpCommands.Instance.WriteNameplate, CustomFlowEvents.WriteNameplateEvent, this, request);
        }

        /// <summary>
        /// ReadConfig is cast to the CoMo base command shape so it can run with the base device
        /// type and no request argument.
        /// </summary>
        protected async Task<CoMoExtendedTagConfig> ReadConfigAsync()
        {
            return await ExecuteCommandAsync<
                CoMoDeviceType,
                IReadConfigListener<CoMoExtendedTagConfig>,
                object?,
                CoMoExtendedTagConfig>
                ((CoMoCommand<IReadConfigListener<CoMoExtendedTagConfig>, object?, CoMoExtendedTagConfig>)CoMoPumpCommands.Instance.ReadConfig,
                 CustomFlowEvents.ReadingConfig,
                 this);
        }

        /// <summary>
        /// Uses the base device type rather than the pump type, matching ReadConfigAsync.
        /// </summary>
        protected async Task<bool> WriteConfigAsync(CoMoExtendedTagConfig config)
        {
            // Unlike ReadConfigAsync, the WriteConfig command needs no cast, and the config itself
            // is passed as the request argument.
            return await ExecuteCommandAsync<
                CoMoDeviceType,
                IWriteConfigListener,
                CoMoExtendedTagConfig,
                bool>
                (CoMoPumpCommands.Instance.WriteConfig,
                 CustomFlowEvents.WriteConfig,
                 this,
                 config);
        }

        /// <summary>
        /// Raw data runs against the base CoMo device type, as config does, not the pump type used
        /// for measurements and nameplate.
        /// </summary>
        protected async Task<CoMoRawData> ReadRawDataAsync(CoMoRawDataRequest request)
        {
            return await ExecuteCommandAsync<
                CoMoDeviceType,
                IReadRawDataListener,
                CoMoRawDataRequest,
                CoMoRawData>
                (CoMoPumpCommands.Instance.ReadRawData,
                 CustomFlowEvents.ReadingRawDataEvent,
                 this,
                 request);
        }
        #region ICoMoPumpListener implementation

        /// <summary>
        /// Every listener method below is an empty default, so a derived job does nothing for any
        /// callback it does not override.
        /// </summary>
        public virtual void OnNameplateRead(CoMoPumpNameplate nameplate)
        {
        }

        /// <summary>
        /// Called with a nameplate object even when the sensor has none set, so overrides must not
        /// treat it as a stored nameplate.
        /// </summary>
        public virtual void OnNoNameplateSet(CoMoPumpNameplate nameplate)
        {
        }

        public virtual void OnNameplateWriteSuccess()
        {
        }

        public virtual void OnResult(CoMoPumpMeasurementsResponse result)
        {
        }

        public virtual void OnResultUpToDate(CoMoPumpMeasurementsResponse measurements)
        {
        }

        /// <summary>
        /// The trend callbacks take an expected count, progress given as current and total, and a
        /// closing collection of trends, so a job tracking a trend read overrides whichever of the
        /// three it needs.
        /// </summary>
        public virtual void OnTrendEnd(IEnumerable<CoMoPumpTrendData> trends)
        {

        }

        public virtual void OnTrendProgress(int current, int total)
        {

        }

        public virtual void OnTrendStart(int expectedCount)
        {

        }

        /// <summary>
        /// On-demand trend reads pass single trends to OnTrendOnDemandRead, and this method
        /// receives only a success flag.
        /// </summary>
        public virtual void OnReadTrendOnDemandComplete(bool isSuccess)
        {

        }

        public virtual void OnTrendOnDemandRead(CoMoPumpTrendData trend)
        {
        }

        /// <summary>
        /// The battery matrix arrives as the base CoMo type rather than a pump-specific one.
        /// </summary>
        public virtual void OnBatteryMatrixRead(CoMoBatteryMonitoringMatrix result)
        {
        }

        /// <summary>
        /// Receives the same extended tag config type that ReadConfigAsync returns and
        /// WriteConfigAsync sends.
        /// </summary>
        public virtual void OnConfigRead(CoMoExtendedTagConfig config)
        {
        }

        public virtual void OnConfigWrite()
        {
        }
        #endregion
    }
}
