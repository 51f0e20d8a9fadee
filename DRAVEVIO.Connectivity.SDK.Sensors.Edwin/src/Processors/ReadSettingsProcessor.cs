/*
 * Reads the settings characteristic behind a version gate. The firmware string is converted to an
 * EdwinVersion and compared against Ver4_0_0, and older firmware gets a NoResponse error before
 * any read. The callback checks the length and decodes into a field, which ExecuteAsync then
 * passes to listeners and returns.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors
{
    /// <summary>
    /// Reads the settings; the input is the firmware version, which has settings from 4.0.0 on.
    /// </summary>
    internal class ReadSettingsProcessor : EdwinProcessor<string, EdwinSettings, IReadSettingsListener>
    {
        private EdwinSettings _settings;

        public ReadSettingsProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<EdwinSettings> ExecuteAsync(string firmware)
        {
            // Example: "3.2.8" raises the error, while "4.0.0" goes on to the read.
            if (!((EdwinVersion)firmware >= FirmwareVersions.Ver4_0_0))
                ThrowErrorEvents(new EdwinError(EdwinErrorType.NoResponse));
            await Transporter.ReadFromCharacteristicAsync(Characteristics.Settings, OnDataReceivedAsync, this);
            Listeners.DispatchEvents(p => p.OnSettingsRead(_settings));
            return _settings;
        }

        private Task<bool> OnDataReceivedAsync(byte[] data)
        {
            // Four bytes is what BuildSettings consumes: two UInt16 values, AdInterval then Flags.
            // A null answer or one of three bytes is reported as NoResponse.
            if (data == null || data.Length < 4)
                ThrowErrorEvents(new EdwinError(EdwinErrorType.NoResponse));
            _settings = EdwinDecoder.BuildSettings(data);
            return Task.FromResult(false);
        }
    }
}
