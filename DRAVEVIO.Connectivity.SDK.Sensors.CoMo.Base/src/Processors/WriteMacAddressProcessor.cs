/*
 * Writes a MAC address to the device config characteristic as one request and checks the header of
 * the single reply.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal class WriteMacAddressProcessor : CoMoProcessor<byte[], bool, ICoMoProcessorListener>
    {
        private const int MacAddressLength = 6;

        public WriteMacAddressProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(byte[] macAddress)
        {
            // Built with 0x01 and 0x00 as the factory's extra arguments, while the serial number
            // write passes 0x00 twice.
            var sendData = CoMoRequestFactory.BuildWriteRequest(macAddress, 0x01, 0x00);
            await Transporter.WriteAndListenSingleNotifyAsync(
                Addresses.DeviceConfigAddress,
                sendData,
                OnDataReceivedAsync,
                this);
            return true;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // A reply is valid only with sequence 0 and end-of-transmission set; the payload is
            // not inspected, and false is returned after the checks.
            HandleHeaderErrors(header, 0, true);
            return Task.FromResult(false);
        }
    }
}
