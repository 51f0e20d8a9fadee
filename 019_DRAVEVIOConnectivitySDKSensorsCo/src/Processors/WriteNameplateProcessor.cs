using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Processors
{
    /// <summary>
    /// Writes the nameplate in packets that fit the MTU, then waits for the sensor's one answer.
    /// </summary>
    internal class WriteNameplateProcessor : CoMoProcessor<CoMoMotorNameplate, bool, IWriteNameplateListener>
    {
        public WriteNameplateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(CoMoMotorNameplate nameplate)
        {
            var writer = new CoMoWriter(CoMoMotorEncoder.EncodeNameplate(nameplate), Transporter.ConnectionMTU);
            await Transporter.WriteWithActionAndListenUntilCompleteAsync(Addresses.OperationalConfigAddress, async () =>
            {
                while (!writer.IsComplete())
                {
                    await Transporter.WriteToCharacteristicAsync(Addresses.OperationalConfigAddress.WriteAddress,
                        CoMoRequestFactory.BuildWriteRequest(writer, MotorSensorParameters.NameplateRequestType, 0));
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
