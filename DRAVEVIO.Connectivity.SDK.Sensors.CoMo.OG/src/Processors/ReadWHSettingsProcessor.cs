/*
 * Reads the WirelessHART settings record. The base receives the request code, the expected size
 * and the BuildWirelessHartSettings decoder; the input is typed as object and there is no subtype
 * override.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Processors
{
    /// <summary>
    /// Reads the WirelessHART network settings.
    /// </summary>
    internal class ReadWHSettingsProcessor : ReadOperationalConfigProcessorBase<object, CoMoOGWirelessHartSettings, IReadWHSettingsListener>
    {
        public ReadWHSettingsProcessor(BluetoothTransporter transporter)
            : base(transporter, CoMoOGParameters.WirelessHartSettingsRequest, CoMoOGParameters.WirelessHartSettingsSize, CoMoOGDecoder.BuildWirelessHartSettings)
        {
        }

        /// <summary>
        /// Listeners get the decoded settings twice: once through the success callback and again as
        /// the OnResult argument.
        /// </summary>
        protected override void DispatchResult() => Listeners.DispatchEvents(p => { p.OndWHSettingsReadSuccess(Result); p.OnResult(Result); });
    }
}
