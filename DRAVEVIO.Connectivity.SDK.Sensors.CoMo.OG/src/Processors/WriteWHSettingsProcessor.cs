/*
 * Writes the WirelessHART settings through WriteOperationalConfigProcessorBase, using the same
 * request code as ReadWHSettingsProcessor and EncodeWirelessHartSettings as the encoder.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Processors
{
    /// <summary>
    /// Writes the WirelessHART network settings.
    /// </summary>
    internal class WriteWHSettingsProcessor : WriteOperationalConfigProcessorBase<CoMoOGWirelessHartSettings, IWriteWHSettingsListener>
    {
        /// <summary>
        /// There is no GetSubType override, so the base default applies. On success each listener
        /// gets the data, then OnResult(true).
        /// </summary>
        public WriteWHSettingsProcessor(BluetoothTransporter transporter)
            : base(transporter, CoMoOGParameters.WirelessHartSettingsRequest, CoMoOGEncoder.EncodeWirelessHartSettings, (p, data) => { p.OndWHSettingsWriteSuccess(data); p.OnResult(true); })
        {
        }
    }
}
