/*
 * Writes a serial number string to the device config characteristic as one request and checks the
 * header of the single reply.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal class WriteSerialNumberProcessor : CoMoProcessor<string, bool, ICoMoProcessorListener>
    {
        private const int SerialNumberLength = 15;

        public WriteSerialNumberProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(string serialNumber)
        {
            // SerialNumberLength (15) is passed to StringUtils.StringToBytes as the length for the
            // serial number bytes.
            var serialNumBytes = StringUtils.StringToBytes(serialNumber, SerialNumberLength);
            var sendData = CoMoRequestFactory.BuildWriteRequest(serialNumBytes, 0x00, 0x00);
            await Transporter.WriteAndListenSingleNotifyAsync(
                Addresses.DeviceConfigAddress,
                sendData,
                OnDataReceivedAsync,
                this);
            return true;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // Only header checks run: the reply must have sequence 0 and end-of-transmission set,
            // and its payload is ignored.
            HandleHeaderErrors(header, 0, true);
            return Task.FromResult(false);
        }
    }
}
