using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Commands
{
    public class EdwinCommands : CommandsBase
    {
        public static readonly EdwinCommands Instance = new EdwinCommands();

        protected EdwinCommands()
        {
        }

        /// <summary>
        /// Logs in with the four-digit passkey.
        /// </summary>
        public EdwinCommand<IAuthenticateListener, string, bool> Authenticate =>
            (EdwinCommand<IAuthenticateListener, string, bool>)New(typeof(AuthenticateProcessor));

        /// <summary>
        /// Sets the sensor's clock to the given Unix time in seconds.
        /// </summary>
        public EdwinCommand<IWriteTimeListener, long, bool> WriteTime =>
            (EdwinCommand<IWriteTimeListener, long, bool>)New(typeof(WriteTimeProcessor));

        public EdwinCommand<IReadNameplateListener, object, EdwinNameplate> ReadNameplate =>
            (EdwinCommand<IReadNameplateListener, object, EdwinNameplate>)New(typeof(ReadNameplateProcessor));

        public EdwinCommand<IWriteNameplateListener, EdwinNameplate, bool> WriteNameplate =>
            (EdwinCommand<IWriteNameplateListener, EdwinNameplate, bool>)New(typeof(WriteNameplateProcessor));

        public EdwinCommand<IReadFirmwareRevisionListener, object, string> ReadFirmware =>
            (EdwinCommand<IReadFirmwareRevisionListener, object, string>)New(typeof(ReadFirmwareRevisionProcessor));

        /// <summary>
        /// The input is the firmware version; settings exist from 4.0.0 on.
        /// </summary>
        public EdwinCommand<IReadSettingsListener, string, EdwinSettings> ReadSettings =>
            (EdwinCommand<IReadSettingsListener, string, EdwinSettings>)New(typeof(ReadSettingsProcessor));

        /// <summary>
        /// The input is the firmware version when known; null reads it first.
        /// </summary>
        public EdwinCommand<IReadSelfTestListener, string, EdwinSelfTestData> ReadSelfTest =>
            (EdwinCommand<IReadSelfTestListener, string, EdwinSelfTestData>)New(typeof(ReadSelfTestProcessor));

        public EdwinCommand<IReadRawDataListener, object, EdwinRawData> ReadRawData =>
            (EdwinCommand<IReadRawDataListener, object, EdwinRawData>)New(typeof(ReadRawDataProcessor));
    }
}
