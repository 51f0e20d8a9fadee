/*
 * Reads the sensor's tag configuration through the shared base processor. It supplies only the
 * sensor-specific parts: decoding raw bytes with CoMoDecoder.BuildTagConfig and reporting a fixed
 * configuration size of 20.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Processors
{
    /// <summary>
    /// Processor class that allows the developer to read the sensor configuration.
    /// </summary>
    internal class ReadConfigProcessor : ReadConfigProcessorBase<CoMoTagConfig>
    {
        /// <summary>
        /// The transporter is handed straight to the base class, and this class keeps no state of
        /// its own.
        /// </summary>
        public ReadConfigProcessor(BluetoothTransporter transporter) : base(transporter) { }

        /// <inheritdoc />
        protected override CoMoTagConfig DecodeTagConfig(byte[] data) => CoMoDecoder.BuildTagConfig(data);

        /// <inheritdoc />
        protected override int ResolveTagConfigSize() => 20;

    }
}
