/*
 * Writes a tag configuration that may need more than one Bluetooth packet. The subclass encodes
 * it, and a CoMoWriter splits the bytes by the connection MTU. All chunks are sent to the
 * operational config address, then one completion reply is checked. Listeners are told of the
 * write once the transport call returns.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal abstract class WriteConfigProcessorBase<TTagConfigType> : CoMoProcessor<TTagConfigType, bool, IWriteConfigListener> where TTagConfigType : CoMoTagConfig
    {
        /// <summary>
        /// Created anew on each ExecuteAsync and read by WritePacketAsync and WriteAllPacketsAsync,
        /// so one instance must not run two writes at once.
        /// </summary>
        private CoMoWriter _writer;

        protected abstract byte[] EncodeTagConfig(TTagConfigType tagConfig);

        public WriteConfigProcessorBase(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(TTagConfigType config)
        {
            var encod = EncodeTagConfig(config);

            _writer = new CoMoWriter(encod, Transporter.ConnectionMTU);
            
            await Transporter.WriteWithActionAndListenUntilCompleteAsync(
                Addresses.OperationalConfigAddress,
                WriteAllPacketsAsync,
                OnDataReceivedAsync,
                this);

            Listeners.DispatchEvents(listener => listener.OnConfigWrite());
            return true;
        }

        private async Task WritePacketAsync()
        {
            // The writer is passed to the request factory before TxByteCount advances, so each
            // request is built while the current chunk is not yet counted as sent.
            var sendData = CoMoRequestFactory.BuildWriteRequest(_writer, 0x00, 0x00);
            await Transporter.WriteToCharacteristicAsync(Addresses.OperationalConfigAddress.WriteAddress, sendData);
            _writer.AddTxByteCount(_writer.GetNextTxByteCount());
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // A single reply is expected with sequence 0 and end-of-transmission set, however many
            // packets were written.
            HandleHeaderErrors(header, 0, true);
            return Task.FromResult(false);
        }

        private async Task WriteAllPacketsAsync()
        {
            while (!_writer.IsComplete())
            {
                await WritePacketAsync();
            }
        }
    }
}
