using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Commands
{
    /// <summary>
    /// Command set common to all SmartSensors.
    /// </summary>
    public class SmartSensorBaseCommands : CommandsBase
    {
        /// <summary>
        /// Logs in with the passkey (a number from 0 to 65535, as text).
        /// </summary>
        public SmartSensorCommand<IAuthenticateListener, string, bool> Authenticate => New(typeof(AuthenticateProcessor));

        public SmartSensorCommand<IAuthenticateResetListener, AuthenticateResetRequest, bool> AuthenticateReset => New(typeof(AuthenticateResetProcessor));

        public SmartSensorCommand<IReadFirmwareListener, object, string> ReadFirmware => New(typeof(ReadFirmwareProcessor));

        /// <summary>
        /// Sets the sensor's clock to the given Unix time in milliseconds.
        /// </summary>
        public SmartSensorCommand<IWriteTimeListener, long, bool> WriteTime => New(typeof(WriteTimeProcessor));

        /// <summary>
        /// Sets the sensor's offset from UTC in seconds, which its power saving periods follow.
        /// </summary>
        public SmartSensorCommand<ISetTimeZoneListener, int, bool> SetTimeZone => New(typeof(SetTimeZoneProcessor));

        public SmartSensorCommand<ISetPowerSavingConfigListener, SmartSensorPowerSavingConfig, bool> SetPowerSavingConfig => New(typeof(SetPowerSavingConfigProcessor));

        public SmartSensorCommand<IReadConfigListener, object, SmartSensorTagConfig> ReadConfig => New(typeof(ReadConfigProcessor));

        public SmartSensorCommand<IWriteConfigListener, SmartSensorTagConfig, bool> WriteConfig => New(typeof(WriteConfigProcessor));

        public SmartSensorCommand<IFactoryResetListener, object, bool> FactoryReset => New(typeof(FactoryResetProcessor));

        public SmartSensorCommand<ISetSpeedSyncListener, SmartSensorSpeedSync, bool> SetSpeedSync => New(typeof(SetSpeedSyncProcessor));

        public SmartSensorCommand<IReadDamageReportListener, object, SmartSensorDamageReport> ReadDamageReport => New(typeof(ReadDamageReportProcessor));

        public SmartSensorCommand<IUpdateFirmwareListener, SmartSensorFirmware, bool> UpdateFirmware => New(typeof(UpdateFirmwareProcessor));

        /// <summary>
        /// Protected so that the command sets of the machine types can extend this one; others use
        /// the shared Instance.
        /// </summary>
        protected SmartSensorBaseCommands()
        {
        }

        public static readonly SmartSensorBaseCommands Instance = new SmartSensorBaseCommands();
    }
}
