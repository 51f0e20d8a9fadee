/*
 * Config writer for the Generic sensor. The write flow comes from WriteConfigProcessorBase, and
 * this class supplies only the encoding of a CoMoTagConfig.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Processors
{
    internal class WriteConfigProcessor :
            WriteConfigProcessorBase<CoMoTagConfig>
    {
        public WriteConfigProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            ;
        }

        /// <summary>
        /// Uses the shared CoMo sensor config encoding with no Generic-specific bytes.
        /// </summary>
        protected override byte[] EncodeTagConfig(CoMoTagConfig tagConfig)
        {
            return CoMoEncoder.EncodeSensorConfig(tagConfig);
        }
    }
}
