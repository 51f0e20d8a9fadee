/*
 * Asks a CoMo sensor to reboot. It builds one request from fixed arguments and writes it to the
 * device configuration write address.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal class TriggerRebootProcessor : CoMoProcessor<object, bool, ICoMoProcessorListener>
    {
        public TriggerRebootProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        /// <summary>
        /// The input data is never read.
        /// </summary>
        protected override async Task<bool> ExecuteAsync(object data)
        {
            var sendData = CoMoRequestFactory.BuildWriteRequest((byte)10, 0);
            // This only writes and listens for no notification, so true returns once the write
            // finishes.
            await Transporter.WriteToCharacteristicAsync(Addresses.DeviceConfigAddress.WriteAddress, sendData);

            return true;
        }
    }
}
