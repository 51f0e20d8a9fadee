/*
 * Exposes the SALT sensor's command set as one shared catalogue. Each property pairs a listener
 * interface with a processor type and returns a typed SALTCommand obtained from the inherited New
 * method. Callers read a property from Instance and run the command through CommandsBase. The
 * listener interface in the first type argument declares the callbacks for that command's outcome.
 * Properties are grouped into configuration, sensor, service and event log commands, and the class
 * tells the base that its commands need a connection.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.EventLogs;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors;
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Commands
{
    public class SALTCommands : CommandsBase
    {
        /// <summary>
        /// Single shared catalogue; the protected constructor lets subclasses extend it, while
        /// outside code goes through this field.
        /// </summary>
        public static readonly SALTCommands Instance = new SALTCommands();

        protected SALTCommands()
        {
        }

        #region Configuration
        /// <summary>
        /// Expression-bodied, so New runs again on every read of the property; the cast is checked
        /// at run time and throws InvalidCastException if New returns a command with other type
        /// arguments.
        /// </summary>
        public SALTCommand<IAuthenticateListener, string, bool> Authenticate =>
            (SALTCommand<IAuthenticateListener, string, bool>)New(typeof(AuthenticateProcessor));

        public SALTCommand<IAuthenticateResetListener, string, bool> AuthenticateReset =>
            (SALTCommand<IAuthenticateResetListener, string, bool>)New(typeof(AuthenticateResetProcessor));

        public SALTCommand<IWriteNameplateListener, SALTNameplate, bool> WriteNameplate =>
            (SALTCommand<IWriteNameplateListener, SALTNameplate, bool>)New(typeof(WriteNameplateProcessor));

        public SALTCommand<IReadNameplateListener, object, SALTNameplate> ReadNameplate =>
            (SALTCommand<IReadNameplateListener, object, SALTNameplate>)New(typeof(ReadNameplateProcessor));

        #endregion

        #region Sensors
        /// <summary>
        /// Read measurement data from SALT sensor
        /// </summary>
        public SALTCommand<IReadMeasurementsListener, SALTMeasurementsRequest, SALTMeasurementsResponse> ReadMeasurements =>
            (SALTCommand<IReadMeasurementsListener, SALTMeasurementsRequest, SALTMeasurementsResponse>)New(typeof(ReadMeasurementsProcessor));

        /// <summary>
        /// Read Trend command
        /// </summary>
        public SALTCommand<IReadTrendCurrentListener, object, SALTTrend> ReadTrend =>
            (SALTCommand<IReadTrendCurrentListener, object, SALTTrend>)New(typeof(ReadTrendCurrentProcessor), false);

        public SALTCommand<IReadFirmwareListener, object, string> ReadFirmware =>
            (SALTCommand<IReadFirmwareListener, object, string>)New(typeof(ReadFirmwareProcessor));

        public SALTCommand<IReadSelfTestListener, object, SALTSelfTest> ReadSelfTest =>
            (SALTCommand<IReadSelfTestListener, object, SALTSelfTest>)New(typeof(ReadSelfTestProcessor));

        public SALTCommand<ITurnOnOffListener, bool, bool> TurnOnOff =>
            (SALTCommand<ITurnOnOffListener, bool, bool>)New(typeof(TurnOnOffProcessor));

        public SALTCommand<IPurgeListener, object, bool> StartPurge =>
            (SALTCommand<IPurgeListener, object, bool>)New(typeof(PurgeProcessor));


        #endregion

        #region Service
        public SALTCommand<IWriteCartridgeInfoListener, SALTCartridgeInfo, bool> WriteCartridgeInfo =>
            (SALTCommand<IWriteCartridgeInfoListener, SALTCartridgeInfo, bool>)New(typeof(WriteCartridgeInfoProcessor));

        public SALTCommand<IWriteFirmwareListener, SALTFirmware, bool> WriteFirmware =>
            (SALTCommand<IWriteFirmwareListener, SALTFirmware, bool>)New(typeof(WriteFirmwareProcessor));

        /// <summary>
        /// The result type is bool? rather than bool as in the other yes/no commands, so a null
        /// result can be carried beside true and false.
        /// </summary>
        public SALTCommand<ICheckBootloaderModeListener, object, bool?> CheckBootloaderMode =>
            (SALTCommand<ICheckBootloaderModeListener, object, bool?>)New(typeof(CheckBootloaderModeProcessor));


        #endregion

        #region EventLog

        public SALTCommand<IReadDispenseLogListener, object, IEnumerable<SALTDispenseLogEntry>> ReadDispenseLog =>
            (SALTCommand<IReadDispenseLogListener, object, IEnumerable<SALTDispenseLogEntry>>)New(typeof(ReadDispenseLogProcessor));

        public SALTCommand<IReadEventLogListener, object, IEnumerable<SALTEventLogEntry>> ReadEventLog =>
            (SALTCommand<IReadEventLogListener, object, IEnumerable<SALTEventLogEntry>>)New(typeof(ReadEventLogProcessor));
        #endregion

        /// <summary>
        /// Returns true unconditionally, so every command in this catalogue is declared to need a
        /// connection; CommandsBase decides how that is acted on.
        /// </summary>
        protected override bool IsConnectionRequired()
        {
            return true;
        }
    }
}
