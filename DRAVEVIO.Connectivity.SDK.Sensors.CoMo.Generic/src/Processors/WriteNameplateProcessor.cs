/*
 * Writes a nameplate to the operational config address. The nameplate is encoded, a CoMoWriter is
 * wrapped around the bytes and the connection MTU, and write requests are sent until the writer
 * reports complete. A single response is then awaited and its header checked. After the exchange
 * returns, listeners get OnNameplateWriteSuccess and the method returns true.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Processors
{
    internal class WriteNameplateProcessor :
            CoMoProcessor<CoMoGenericNameplate, bool, IWriteNameplateListener>
    {
        private CoMoWriter _writer;

        public WriteNameplateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            ;
        }

        protected override async Task<bool> ExecuteAsync(CoMoGenericNameplate nameplate)
        {
            byte[] nameplateBytes = CoMoGenericEncoder.EncodeNameplate(nameplate);

            // The writer is stored in a field because WritePacketAsync reads and advances it
            // between packets.
            _writer = new CoMoWriter(nameplateBytes, Transporter.ConnectionMTU);

            await Transporter.WriteWithActionAndListenUntilCompleteAsync(Addresses.OperationalConfigAddress,
                async () =>
                {
                    // Packets are written one at a time and in order. Each await finishes before
                    // the next request is built from the writer's updated position.
                    while (!_writer.IsComplete())
                        await WritePacketAsync();
                }, OnDataReceivedAsync, this);

            // Reached only when the awaited exchange returns without throwing, so success is
            // reported after the response header is checked.
            Listeners.DispatchEvents(p => p.OnNameplateWriteSuccess());

            return true;
        }

        private async Task WritePacketAsync()
        {
            var sendData = CoMoRequestFactory.BuildWriteRequest(_writer, 1, 0);

            await Transporter.WriteToCharacteristicAsync(Addresses.OperationalConfigAddress.WriteAddress, sendData);

            // Advancing by GetNextTxByteCount after the write moves the writer past the chunk just
            // sent. Without it, the loop would resend the same chunk.
            _writer.AddTxByteCount(_writer.GetNextTxByteCount());
        }

        #region Data Receive Handler
        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // Sequence number 0 and completion true are passed because one response is expected
            // after all packets are written.
            HandleHeaderErrors(header, 0, true);

            // Always false, so listening stops after the first response.
            return Task.FromResult(false);
        }

        #endregion
    }
}
