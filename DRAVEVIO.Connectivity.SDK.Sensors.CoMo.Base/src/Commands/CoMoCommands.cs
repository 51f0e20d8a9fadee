/*
 * Collects the device commands shared by all CoMo products behind one shared object, Instance.
 * Each property getter calls the inherited New method with a processor type and casts the result
 * to a CoMoCommand whose three type arguments are a listener interface and two data types. The
 * getters keep no state here, so each property read makes its own call to New. ReadRawData is the
 * exception: in this class it throws NotSupportedException, and product-specific subclasses can
 * override it because the constructor is protected. The class also overrides IsConnectionRequired
 * to return true.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using System.Collections.Generic;
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Commands
{
    /// <summary>
    /// This class provides access to all commands that are common to all CoMo products.
    /// </summary>
    public class CoMoCommands : CommandsBase
    {
        /// <summary>
        /// The shared entry point. The protected constructor stops outside code from creating more
        /// instances, so callers use this field or a subclass.
        /// </summary>
        public static readonly CoMoCommands Instance = new CoMoCommands();

        /// <summary>
        /// Protected rather than private so product-specific command classes can derive from this
        /// one, for example to override ReadRawData.
        /// </summary>
        protected CoMoCommands()
        {
        }

        /// <summary>
        /// The third type argument matches the value the paired listener is given. ReadFirmware
        /// yields a string and IReadFirmwareListener.OnFirmwareRead takes a string. ReadBattery
        /// yields a float, which OnBatteryRead receives.
        /// </summary>
        public CoMoCommand<IAuthenticateListener, string, bool> Authenticate
        {
            get { return (CoMoCommand<IAuthenticateListener, string, bool>)New(typeof(AuthenticateProcessor)); }
        }

        public CoMoCommand<IAuthenticateResetListener, string, bool> AuthenticateReset
        {
            get { return (CoMoCommand<IAuthenticateResetListener, string, bool>)New(typeof(AuthenticateResetProcessor)); }
        }

        public CoMoCommand<IChangeOperatingModeListener, CoMoOperatingMode, bool> ChangeOperatingMode
        {
            get { return (CoMoCommand<IChangeOperatingModeListener, CoMoOperatingMode, bool>)New(typeof(ChangeOperatingModeProcessor)); }
        }

        public CoMoCommand<IChangeSensorProfileListener, CoMoSensorProfile, bool> ChangeSensorProfile
        {
            get { return (CoMoCommand<IChangeSensorProfileListener, CoMoSensorProfile, bool>)New(typeof(ChangeSensorProfileProcessor)); }
        }

        /// <summary>
        /// Reads such as ReadBattery, ReadFirmware and ReadTime use object as the second type
        /// argument. ReadSelfTest and ReadCalibrationOffset use a request type instead.
        /// </summary>
        public CoMoCommand<IReadBatteryListener, object, float> ReadBattery
        {
            get { return (CoMoCommand<IReadBatteryListener, object, float>)New(typeof(ReadBatteryProcessor)); }
        }

        public CoMoCommand<IReadFirmwareListener, object, string> ReadFirmware
        {
            get { return (CoMoCommand<IReadFirmwareListener, object, string>)New(typeof(ReadFirmwareProcessor)); }
        }

        /// <summary>
        /// Uses the plain ICoMoProcessorListener instead of a command-specific listener, and its
        /// result is a long. WriteMacAddress, WriteSerialNumber, BootloaderMode,
        /// ConfigurePairingMode and Reboot also use the plain listener.
        /// </summary>
        public CoMoCommand<ICoMoProcessorListener, object, long> ReadTime
        {
            get { return (CoMoCommand<ICoMoProcessorListener, object, long>)New(typeof(ReadTimeProcessor)); }
        }

        /// <summary>
        /// The MAC address goes in as a raw byte array, and no length or format check is made in
        /// this getter.
        /// </summary>
        public CoMoCommand<ICoMoProcessorListener, byte[], bool> WriteMacAddress
        {
            get { return (CoMoCommand<ICoMoProcessorListener, byte[], bool>)New(typeof(WriteMacAddressProcessor)); }
        }

        public CoMoCommand<ICoMoProcessorListener, string, bool> WriteSerialNumber
        {
            get { return (CoMoCommand<ICoMoProcessorListener, string, bool>)New(typeof(WriteSerialNumberProcessor)); }
        }

        public CoMoCommand<IWriteTimeListener, long, bool> WriteTime
        {
            get { return (CoMoCommand<IWriteTimeListener, long, bool>)New(typeof(WriteTimeProcessor)); }
        }

        public CoMoCommand<ICoMoProcessorListener, object, bool> BootloaderMode
        {
            get { return (CoMoCommand<ICoMoProcessorListener, object, bool>)New(typeof(BootloaderModeProcessor)); }
        }

        public CoMoCommand<IReadSelfTestListener, CoMoSelfTestRequest, CoMoSelfTest> ReadSelfTest
        {
            get { return (CoMoCommand<IReadSelfTestListener, CoMoSelfTestRequest, CoMoSelfTest>)New(typeof(ReadSelfTestProcessor)); }
        }

        public CoMoCommand<ITriggeredAdvancedSelfTestListener, CoMoAdvancedSelfTestRequest, bool> TriggerAdvancedSelfTest
        {
            get { return (CoMoCommand<ITriggeredAdvancedSelfTestListener, CoMoAdvancedSelfTestRequest, bool>)New(typeof(TriggerAdvancedSelfTest)); }
        }

        public CoMoCommand<IConfigureDfuDataEraseListener, CoMoDfuDataEraseFlag, bool> ConfigureDfuDataErase
        {
            get { return (CoMoCommand<IConfigureDfuDataEraseListener, CoMoDfuDataEraseFlag, bool>)New(typeof(ConfigureDfuDataEraseProcessor)); }
        }

        public CoMoCommand<IFactoryResetListener, CoMoFactoryResetFlag, bool> FactoryReset
        {
            get { return (CoMoCommand<IFactoryResetListener, CoMoFactoryResetFlag, bool>)New(typeof(FactoryResetProcessor)); }
        }

        public CoMoCommand<IReadBatteryMatrixListener, string, CoMoBatteryMonitoringMatrix> ReadBatteryMatrix
        {
            get { return (CoMoCommand<IReadBatteryMatrixListener, string, CoMoBatteryMonitoringMatrix>)New(typeof(ReadBatteryMatrixProcessor)); }
        }

        public CoMoCommand<IWriteBatteryMatrixConfigurationListener, CoMoBatteryMatrixConfig, bool> WriteBatteryMatrixConfiguration
        {
            get { return (CoMoCommand<IWriteBatteryMatrixConfigurationListener, CoMoBatteryMatrixConfig, bool>)New(typeof(WriteBatteryMatrixConfigurationProcessor)); }
        }

        public CoMoCommand<IWriteCalibrationDataListener, CoMoCalibrationWriteRequest, bool> WriteCalibrationData
        {
            get { return (CoMoCommand<IWriteCalibrationDataListener, CoMoCalibrationWriteRequest, bool>)New(typeof(WriteCalibrationDataProcessor)); }
        }

        public CoMoCommand<IWriteCalibrationOffsetListener, CoMoCalibrationOffset, bool> WriteCalibrationOffset
        {
            get { return (CoMoCommand<IWriteCalibrationOffsetListener, CoMoCalibrationOffset, bool>)New(typeof(WriteCalibrationOffsetProcessor)); }
        }

        public CoMoCommand<IReadCalibrationOffsetListener, CalibrationOffsetType, CoMoCalibrationOffset> ReadCalibrationOffset
        {
            get { return (CoMoCommand<IReadCalibrationOffsetListener, CalibrationOffsetType, CoMoCalibrationOffset>)New(typeof(ReadCalibrationOffsetProcessor)); }
        }

        public CoMoCommand<ICoMoProcessorListener, CoMoPairingMode, bool> ConfigurePairingMode
        {
            // The property name differs from the processor it is built from,
            // WritePairingModeProcessor. Keep that in mind when searching for its implementation.
            // Reboot likewise maps to TriggerRebootProcessor.
            get { return (CoMoCommand<ICoMoProcessorListener, CoMoPairingMode, bool>)New(typeof(WritePairingModeProcessor)); }
        }

        public CoMoCommand<ICoMoProcessorListener, object, bool> Reboot
        {
            get { return (CoMoCommand<ICoMoProcessorListener, object, bool>)New(typeof(TriggerRebootProcessor)); }
        }

        public CoMoCommand<IReadBatteryModeListener, string, CoMoBatteryMode?> ReadBatteryMode
        {
            // This is the only getter that passes a second argument, false, to New; all the others
            // use the one-argument form. Its result type is a nullable CoMoBatteryMode, while
            // IReadBatteryModeListener.OnBatteryModeRead takes a non-nullable one.
            get { return (CoMoCommand<IReadBatteryModeListener, string, CoMoBatteryMode?>)New(typeof(ReadBatteryModeProcessor), false); }
        }

        public CoMoCommand<IReadCalibrationDataListener, string, CoMoCalibrationData> ReadCalibrationData
        {
            get { return (CoMoCommand<IReadCalibrationDataListener, string, CoMoCalibrationData>)New(typeof(ReadCalibrationDataProcessor)); }
        }

        public CoMoCommand<IUpdateCalibrationListener, CoMoCalibrationUpdateRequest, bool> UpdateCalibrationData
        {
            get { return (CoMoCommand<IUpdateCalibrationListener, CoMoCalibrationUpdateRequest, bool>)New(typeof(UpdateCalibrationProcessor)); }
        }

        /// <summary>
        /// Produces the log as a single List of CoMoFirmwareLogEntry, the same type
        /// IReadSensorLogListener receives in OnReadSensorLogsComplete.
        /// </summary>
        public CoMoCommand<IReadSensorLogListener, string, List<CoMoFirmwareLogEntry>> ReadSensorLogs
        {
            get { return (CoMoCommand<IReadSensorLogListener, string, List<CoMoFirmwareLogEntry>>)New(typeof(ReadSensorLogProcessor)); }
        }


        /// <summary>
        /// Virtual and throwing NotSupportedException in this class, so reading it through Instance
        /// always throws. Only a subclass that overrides it can offer raw data reads.
        /// </summary>
        public virtual CoMoCommand<IReadRawDataListener, CoMoRawDataRequest, CoMoRawData> ReadRawData
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Returns true with no condition, and subclasses inherit this value unless they override
        /// it again.
        /// </summary>
        protected override bool IsConnectionRequired()
        {
            return true;
        }
    }
}
