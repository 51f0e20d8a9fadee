using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Processors
{
    /// <summary>
    /// Writes a measurement schedule, addressed by its id.
    /// </summary>
    internal class WriteMOScheduleProcessor : CoMoProcessor<CoMoOGMOSchedule, bool, IWriteMOScheduleListener>
    {
        private CoMoWriter _writer;

        public WriteMOScheduleProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(CoMoOGMOSchedule data)
        {
            _writer = new CoMoWriter(CoMoOGEncoder.EncodeMOSchedule(data), Transporter.ConnectionMTU);
            await Transporter.WriteWithActionAndListenUntilCompleteAsync(Addresses.OperationalConfigAddress, async () =>
            {
                while (!_writer.IsComplete())
                {
                    var sendData = CoMoRequestFactory.BuildWriteRequest(_writer, CoMoOGParameters.MOScheduleRequest, data.ScheduleId);
                    await Transporter.WriteToCharacteristicAsync(Addresses.OperationalConfigAddress.WriteAddress, sendData);
                    _writer.AddTxByteCount(_writer.GetNextTxByteCount());
                }
            }, OnDataReceivedAsync, this);

            Listeners.DispatchEvents(p => { p.OndMOScheduleWriteSuccess(data); p.OnResult(true); });
            return true;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            HandleHeaderErrors(header, 0, true);
            return Task.FromResult(false);
        }
    }
}
