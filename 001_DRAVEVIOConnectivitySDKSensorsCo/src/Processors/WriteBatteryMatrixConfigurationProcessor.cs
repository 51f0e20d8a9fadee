using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Writes the battery matrix configuration in packets sized from the MTU.
    /// </summary>
    internal class WriteBatteryMatrixConfigurationProcessor : CoMoProcessor<CoMoBatteryMatrixConfig, bool, IWriteBatteryMatrixConfigurationListener>
    {
        private CoMoWriter _writer;

        public WriteBatteryMatrixConfigurationProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(CoMoBatteryMatrixConfig config)
        {
            _writer = new CoMoWriter(CoMoEncoder.EncodeBatteryMatrixConfig(config), Transporter.ConnectionMTU);
            await Transporter.WriteWithActionAndListenUntilCompleteAsync(Addresses.OperationalConfigAddress, async () =>
            {
                while (!_writer.IsComplete())
                {
                    var sendData = CoMoRequestFactory.BuildWriteRequest(_writer, RequestType.BatteryMatrix, 0);
                    await Transporter.WriteToCharacteristicAsync(Addresses.OperationalConfigAddress.WriteAddress, sendData);
                    _writer.AddTxByteCount(_writer.GetNextTxByteCount());
                }
            }, OnDataReceivedAsync, this);

            Listeners.DispatchEvents(p => p.OnBatteryConfigurationWriteSuccess());
            return true;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            HandleHeaderErrors(header, 0, true);
            return Task.FromResult(false);
        }
    }
}
