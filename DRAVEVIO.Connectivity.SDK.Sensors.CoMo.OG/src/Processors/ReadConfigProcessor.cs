/*
 * OG tag configuration reader, the same in shape as the motor one: the extended decoder plus the
 * extended size, handed to ReadConfigProcessorBase.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Processors
{
    /// <summary>
    /// Reads the extended tag configuration (RMS thresholds and sample rates included).
    /// </summary>
    internal class ReadConfigProcessor : ReadConfigProcessorBase<CoMoExtendedTagConfig>
    {
        public ReadConfigProcessor(BluetoothTransporter transporter) : base(transporter) { }

        protected override CoMoExtendedTagConfig DecodeTagConfig(byte[] data) => CoMoDecoder.BuildExtendedTagConfig(data);

        /// <summary>
        /// Reports the extended record size, matching the extended decoder in DecodeTagConfig.
        /// </summary>
        protected override int ResolveTagConfigSize() => SensorParameters.ExtendedTagConfigSize;
    }
}
