using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Writes the nameplate in packets that fit the MTU, then waits for the sensor's one answer.
    /// </summary>
    internal abstract class WriteNameplateProcessorBase<TInput> : CoMoProcessor<TInput, bool, ICoMoWriteNameplateListener>
    {
        private readonly byte _requestType;
        private readonly Func<TInput, byte[]> _encodeNameplate;

        protected WriteNameplateProcessorBase(BluetoothTransporter transporter, byte requestType, Func<TInput, byte[]> encodeNameplate) : base(transporter)
        {
            _requestType = requestType;
            _encodeNameplate = encodeNameplate;
        }

        protected override async Task<bool> ExecuteAsync(TInput input)
        {
            var writer = new CoMoWriter(_encodeNameplate(input), Transporter.ConnectionMTU);
            await Transporter.WriteWithActionAndListenUntilCompleteAsync(Addresses.OperationalConfigAddress, async () =>
            {
                while (!writer.IsComplete())
                {
                    await Transporter.WriteToCharacteristicAsync(Addresses.OperationalConfigAddress.WriteAddress,
                        CoMoRequestFactory.BuildWriteRequest(writer, _requestType, 0));
                    writer.AddTxByteCount(writer.GetNextTxByteCount());
                }
            }, OnDataReceivedAsync, this);

            Listeners.DispatchEvents(p => p.OnNameplateWriteSuccess());
            return true;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            HandleHeaderErrors(header, 0, true);
            return Task.FromResult(false);
        }
    }
}
