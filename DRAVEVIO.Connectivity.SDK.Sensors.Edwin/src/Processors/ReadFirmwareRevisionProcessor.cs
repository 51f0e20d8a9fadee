/*
 * Reads the firmware revision characteristic once. The callback converts the bytes to text and
 * stores it in a field; after the read, ExecuteAsync checks that field, notifies listeners and
 * returns it. Trailing null characters are trimmed, so a value made only of nulls becomes empty
 * and takes the error path.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors
{
    /// <summary>
    /// Reads the firmware revision string; an empty answer is a FirmwareCouldNotBeRead error.
    /// </summary>
    internal class ReadFirmwareRevisionProcessor : EdwinProcessor<object, string, IReadFirmwareRevisionListener>
    {
        private string _firmware;

        public ReadFirmwareRevisionProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        /// <summary>
        /// The parameter is unused; the read needs no input.
        /// </summary>
        protected override async Task<string> ExecuteAsync(object _)
        {
            await Transporter.ReadFromCharacteristicAsync(Characteristics.FirmwareRevision, OnDataReceivedAsync, this);
            if (string.IsNullOrEmpty(_firmware))
                ThrowErrorEvents(new EdwinError(EdwinErrorType.FirmwareCouldNotBeRead));
            Listeners.DispatchEvents(p => p.OnFirmwareRead(_firmware));
            return _firmware;
        }

        private Task<bool> OnDataReceivedAsync(byte[] data)
        {
            // The ?. keeps a null conversion result as null instead of throwing, and both null and
            // an empty result fail the check in ExecuteAsync. Example: "3.2.8" followed by two
            // null characters becomes "3.2.8".
            _firmware = StringUtils.ToString(data)?.TrimEnd('\0');
            return Task.FromResult(false);
        }
    }
}
