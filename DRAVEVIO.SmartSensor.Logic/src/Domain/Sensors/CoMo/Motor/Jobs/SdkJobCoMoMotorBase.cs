/*
 * Provides motor sensor jobs with typed wrappers for the SDK commands they need: reading
 * measurements, nameplate, config and raw data, and writing config and nameplate. Each wrapper
 * sends one command from the CoMoMotorCommands instance through the inherited ExecuteCommandAsync,
 * passing the job itself as listener plus an optional flow event and request object, and returns
 * the value typed by the last generic argument. The motor jobs shown call these wrappers only
 * after BeginAsync and AuthenticateAsync have both returned true. The empty virtual callbacks
 * below receive what the SDK reports, so each subclass overrides only those it uses.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.CustomFlowEvents;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Jobs
{
    /// <summary>
    /// Base for motor sensor jobs: the job itself is passed as the listener to every SDK command,
    /// so the SDK reports results back through the virtual callbacks below, which subclasses
    /// override as needed.
    /// </summary>
    public abstract class SdkJobCoMoMotorBase<TParameter, TCallback> : SdkJobCoMoBase<TParameter, TCallback>,
        ICoMoMotorListener,
        IReadMeasurementsListener,
        IReadNameplateListener,
        IWriteNameplateListener,
        IReadTrendListener,
        IReadTrendOnDemandListener,
        IReadConfigListener<CoMoExtendedTagConfig>,
        IWriteConfigListener
        where TParameter : SdkJobParameterBase 
        where TCallback : ISdkJobCallback
    {
        /// <summary>
        /// Adds no state of its own; localization and popup go straight to the shared CoMo job
        /// base.
        /// </summary>
        public SdkJobCoMoMotorBase(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
           
        }

        protected async Task<CoMoMotorMeasurementsResponse> ReadMeasurementsAsync(CoMoMeasurementsRequest request)
        {
            // The flow event is null here, so reading measurements raises no custom flow event,
            // unlike the other reads and writes below.
            return await ExecuteCommandAsync<CoMoMotorDeviceType, IReadMeasurementsListener, CoMoMeasurementsRequest, CoMoMotorMeasurementsResponse>
                                         (CoMoMotorCommands.Instance.ReadMeasurements,
                                         null,
                                         this,
                                         customData: request);
        }

        /// <summary>
        /// Sends no request data, so the request type argument is object and customData is left at
        /// its default; the read is marked with the ReadingNameplateEvent flow event.
        /// </summary>
        protected async Task<CoMoMotorNameplate> ReadNameplateAsync()
        {
            return await ExecuteCommandAsync<CoMoMotorDeviceType, IReadNameplateListener, object, CoMoMotorNameplate>
                                      (CoMoMotorCommands.Instance.ReadNameplate,
                                       CustomFlowEvents.ReadingNameplateEvent,
                                       this);
        }

        /// <summary>
        /// The request type is object because a config read sends no customData.
        /// </summary>
        protected async Task<CoMoExtendedTagConfig> ReadConfigAsync()
        {
            // Config commands are typed on CoMoDeviceType, not the motor device type, while
            // measurements and nameplate use CoMoMotorDeviceType.
            return await ExecuteCommandAsync<CoMoDeviceType, IReadConfigListener<CoMoExtendedTagConfig>, object, CoMoExtendedTagConfig>(CoMoMotorCommands.Instance.ReadConfig, CustomFlowEvents.ReadingConfig, this);
        }

        /// <summary>
        /// The bool returned by the command is what callers check; WriteConfigCoMoMotorJob calls
        /// EndAsync(true) only when it is true.
        /// </summary>
        protected async Task<bool> WriteConfigAsync(CoMoExtendedTagConfig config)
        {
            return await ExecuteCommandAsync<CoMoDeviceType, IWriteConfigListener, CoMoExtendedTagConfig, bool>(CoMoMotorCommands.Instance.WriteConfig, CustomFlowEvents.WriteConfig, this, customData: config);
        }

        /// <summary>
        /// The nameplate must already be in SDK form; WriteNameplateCoMoMotorJob maps it from the
        /// app model before calling this, and ends the job only on a true result.
        /// </summary>
        protected async Task<bool> WriteNameplateAsync(CoMoMotorNameplate nameplate)
        {
            return await ExecuteCommandAsync<CoMoMotorDeviceType, IWriteNameplateListener, CoMoMotorNameplate, bool>(CoMoMotorCommands.Instance.WriteNameplate,
                                         CustomFlowEvents.WriteNameplateEvent,
                                         this,
                                         customData: nameplate);
        }

        /// <summary>
        /// The request object travels as customData, typed by the third generic argument as for the
        /// other writes.
        /// </summary>
        protected async Task<CoMoRawData> ReadRawDataAsync(CoMoRawDataRequest request)
        {
            // Raw data is read with the base CoMo device type and the IReadRawDataListener
            // contract.
            return await ExecuteCommandAsync<CoMoDeviceType, IReadRawDataListener, CoMoRawDataRequest, CoMoRawData>(CoMoMotorCommands.Instance.ReadRawData,
                                               CustomFlowEvents.ReadingRawDataEvent,
                                               this,
                                               customData: request);
        }

        #region Common
        /// <summary>
        /// Empty defaults let a job override only the callbacks its command raises; every other
        /// notification is ignored.
        /// </summary>
        public virtual void OnNameplateRead(CoMoMotorNameplate nameplate)
        {
        }

        public virtual void OnNoNameplateSet(CoMoMotorNameplate nameplate)
        {
        }

        public virtual void OnNameplateWriteSuccess()
        {
        }

        /// <summary>
        /// Both OnResult and OnResultUpToDate carry a measurements response, so a job that needs
        /// the data in either case must override both.
        /// </summary>
        public virtual void OnResult(CoMoMotorMeasurementsResponse result)
        {
        }

        public virtual void OnResultUpToDate(CoMoMotorMeasurementsResponse measurements)
        {
        }

        /// <summary>
        /// OnTrendStart, OnTrendProgress and OnTrendEnd are all empty here, so trend data reported
        /// to them is dropped unless a subclass overrides them.
        /// </summary>
        public virtual void OnTrendEnd(IEnumerable<CoMoMotorTrendData> trends)
        {
        }

        /// <summary>
        /// Receives a current position and a total count, for example 3 and 10, which a subclass
        /// can forward as progress.
        /// </summary>
        public virtual void OnTrendProgress(int current, int total)
        {
        }

        public virtual void OnTrendStart(int expectedCount)
        {
        }

        public virtual void OnReadTrendOnDemandComplete(bool isSuccess)
        {
        }

        public virtual void OnTrendOnDemandRead(CoMoMotorTrendData trend)
        {
        }

        /// <summary>
        /// The matrix may be passed to a subclass as null; the generic load job checks for that
        /// before building a feature.
        /// </summary>
        public virtual void OnBatteryMatrixRead(CoMoBatteryMonitoringMatrix batteryMonitoringMatrix)
        {
        }

        public virtual void OnConfigRead(CoMoExtendedTagConfig config)
        {
        }

        /// <summary>
        /// Carries no data; whether the write worked is read from the bool that WriteConfigAsync
        /// returns.
        /// </summary>
        public virtual void OnConfigWrite()
        {
        }
        #endregion
    }
}
