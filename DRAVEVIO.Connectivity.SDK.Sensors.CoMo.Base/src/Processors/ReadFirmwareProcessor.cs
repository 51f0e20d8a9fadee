/*
 * Reads the firmware version string from the connected sensor. The request and decoder depend on
 * the manufacturer-specific data in the device's BLE advertisement. Devices whose manufacturer ID
 * reads "BD06" get request subtype 1 and the plain decoder. All others get subtype 0 and the JSON
 * decoder. Each notification payload is appended to _data, and the chunks are joined in arrival
 * order before decoding. Listeners then receive the version string.
 */
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal class ReadFirmwareProcessor:CoMoProcessor<object,string, IReadFirmwareListener>
    {
        private IList<byte[]> _data;


        public ReadFirmwareProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<string> ExecuteAsync(object data)
        {
            // If the discovered device is not an IBleDevice, or has no matching record,
            // manufacturerData ends up null and the JSON branch below is taken.
            var device = Transporter.DeviceConnection.Device.DiscoveredDevice as IBleDevice;
            // AD type 0xFF is the Bluetooth manufacturer-specific data record; only the first such
            // record is used.
            byte[] manufacturerData = device?.AdvertisementRecords?.FirstOrDefault(a => (byte)a.Type == 0xFF)?.Data;
            string firmwareVersion = string.Empty;
            // A new list on each call keeps chunks from a previous read out of the version string.
            _data = new List<byte[]>();
            if (manufacturerData != null && manufacturerData.GetManufacturerId() == "BD06")
            {
                var sendData = CoMoRequestFactory.BuildReadRequest((byte)3, (byte)1);
                await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.OperationalConfigAddress, sendData, OnDataReceivedAsync, this);
                firmwareVersion = CoMoDecoder.GetFirmwareVersion(_data.SelectMany(p => p).ToArray());
            }
            else
            {
                var sendData = CoMoRequestFactory.BuildReadRequest((byte)3, (byte)0);
                await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.OperationalConfigAddress, sendData, OnDataReceivedAsync, this);
                firmwareVersion = CoMoDecoder.GetFirmwareVersionFromJSON(_data.SelectMany(p => p).ToArray());
            }

            Listeners.DispatchEvents(p => p.OnFirmwareRead(firmwareVersion));
            return firmwareVersion;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // The expected sequence number cycles through 0 to 3 by chunk count, e.g. the fifth
            // payload (Count 4) is checked as 0 and the sixth as 1.
            HandleHeaderErrors(header, _data.Count % 4);
            _data.Add(payload);
            // Returning true continues listening until the end-of-transmission header arrives.
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }
    }
}
