/*
 * Uses the same one-byte device config write to send the DFU data-erase flag under its own request
 * type, and reports success through OnDataEraseConfiguredForDfu.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Sets which data the next firmware update erases (flag byte).
    /// </summary>
    internal class ConfigureDfuDataEraseProcessor : WriteDeviceConfigByteProcessorBase<CoMoDfuDataEraseFlag, IConfigureDfuDataEraseListener>
    {
        public ConfigureDfuDataEraseProcessor(BluetoothTransporter transporter) : base(transporter, RequestType.DfuDataErase, p => p.OnDataEraseConfiguredForDfu())
        {
        }
    }
}
