/*
 * Adds typed read and write commands for CoMo OG sensors on top of the shared CoMo job base. Each
 * protected helper calls ExecuteCommandAsync with a command from the CoMoOGCommands singleton and
 * four type arguments: device type, the listener interface the SDK reports through, the type of
 * data sent and the result type. A subclass can then simply await a value or a bool. The class
 * also implements those listener interfaces with empty virtual methods, so a derived job overrides
 * only the events it needs.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Wimon.Jobs
{
    public abstract class SdkJobCoMoOGBase<TParameter, TCallback>
        : SdkJobCoMoBase<TParameter, TCallback>,
            ICoMoOGListener,
            IReadWHSettingsListener,
            IWriteWHSettingsListener,
            IReadMOScheduleListener,
            IWriteMOScheduleListener,
            IReadConfigListener<CoMoExtendedTagConfig>,
            IWriteConfigListener
        where TParameter : SdkJobParameterBase
        where TCallback : ISdkJobCallback
    {
        public SdkJobCoMoOGBase(ILocalization localization, IPopupManager popup)
            : base(localization, popup) { }

        /// <summary>
        /// No data goes with this command, so object fills the custom-data type slot.
        /// </summary>
        protected async Task<CoMoOGWirelessHartSettings> ReadWirelessHartSettingsAsync() =>
            await ExecuteCommandAsync<CoMoOGDeviceType, IReadWHSettingsListener, object, CoMoOGWirelessHartSettings>(
                CoMoOGCommands.Instance.ReadWirelessHartSettings
            );

        protected async Task<bool> WriteWirelessHartSettingsAsync(CoMoOGWirelessHartSettings request) =>
            await ExecuteCommandAsync<CoMoOGDeviceType, IWriteWHSettingsListener, CoMoOGWirelessHartSettings, bool>(
                    CoMoOGCommands.Instance.WriteWirelessHartSettings,
                    customData: request
                );

        /// <summary>
        /// The schedule ID byte is sent as the command's custom data, and the returned value is the
        /// schedule read.
        /// </summary>
        protected async Task<CoMoOGMOSchedule> ReadMOScheduleAsync(byte scheduleID) =>
            await ExecuteCommandAsync<CoMoOGDeviceType, IReadMOScheduleListener, byte, CoMoOGMOSchedule>(
                    CoMoOGCommands.Instance.ReadMOSchedule,
                    customData: scheduleID
                );

        protected async Task<bool> WriteMOScheduleAsync(CoMoOGMOSchedule request) =>
            await ExecuteCommandAsync<CoMoOGDeviceType, IWriteMOScheduleListener, CoMoOGMOSchedule, bool>(
                    CoMoOGCommands.Instance.WriteMOSchedule,
                    customData: request
                );

        /// <summary>
        /// The config commands run under CoMoDeviceType rather than CoMoOGDeviceType. Unlike the
        /// wireless HART and schedule helpers, they also pass a CustomFlowEvents value.
        /// </summary>
        protected async Task<CoMoExtendedTagConfig> ReadConfigAsync() =>
            await ExecuteCommandAsync<
                CoMoDeviceType,
                IReadConfigListener<CoMoExtendedTagConfig>,
                object,
                CoMoExtendedTagConfig
            >(
                    CoMoOGCommands.Instance.ReadConfig,
                    CustomFlowEvents.ReadingConfig
                );

        protected async Task<bool> WriteConfigAsync(CoMoExtendedTagConfig config) =>
            await ExecuteCommandAsync<CoMoDeviceType, IWriteConfigListener, CoMoExtendedTagConfig, bool>(
                    CoMoOGCommands.Instance.WriteConfig,
                    CustomFlowEvents.WriteConfig,
                    customData: config
                );

        #region Listeners

        /// <summary>
        /// Empty defaults, so a subclass overrides only the events it reacts to.
        /// </summary>
        public virtual void OndMOScheduleReadSuccess(CoMoOGMOSchedule schedule) { }

        public virtual void OndMOScheduleWriteSuccess(CoMoOGMOSchedule schedule) { }

        public virtual void OndWHSettingsReadSuccess(CoMoOGWirelessHartSettings whSettings) { }

        /// <summary>
        /// Two OnResult overloads, told apart only by parameter type: this one receives wireless
        /// HART settings, and the other receives a bool.
        /// </summary>
        public virtual void OnResult(CoMoOGWirelessHartSettings result) { }

        public virtual void OndWHSettingsWriteSuccess(CoMoOGWirelessHartSettings whSettings) { }

        public virtual void OnResult(bool result) { }

        public virtual void OnConfigRead(CoMoExtendedTagConfig config) { }

        public virtual void OnConfigWrite() { }

        #endregion
    }
}
