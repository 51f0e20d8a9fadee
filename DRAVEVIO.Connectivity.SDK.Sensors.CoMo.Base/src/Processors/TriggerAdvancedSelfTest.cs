/*
 * Starts an advanced self-test on a CoMo sensor over Bluetooth, but only after checking its
 * firmware version. The version comes from the request, or from a ReadFirmwareProcessor that
 * shares this transporter when the request gives none. A blank or too-old version raises an error
 * event, and nothing is sent. Otherwise a write request goes to the device configuration address
 * through WriteAndListenSingleNotifyAsync.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal class TriggerAdvancedSelfTest : CoMoProcessor<CoMoAdvancedSelfTestRequest, bool, ITriggeredAdvancedSelfTestListener>
    {
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;
        private string _firmwareVersion;

        public TriggerAdvancedSelfTest(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<bool> ExecuteAsync(CoMoAdvancedSelfTestRequest request)
        {
            // A null, empty or whitespace-only request version causes a read from the device
            // instead.
            _firmwareVersion = string.IsNullOrWhiteSpace(request.FirmwareVersion)
                ? await _readFirmwareProcessor.ExecuteCommandAsync(null, false)
                : request.FirmwareVersion;

            if (string.IsNullOrWhiteSpace(_firmwareVersion))
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.FirmwareVersionCouldNotBeRead));
                return true;
            }


            // ToVersion compares the parts as numbers, so "5.0.3" stops here and "5.1.0"
            // continues.
            if (_firmwareVersion.ToVersion() < "5.0.4".ToVersion())
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.FeatureNotSupported));
                // Errors go out through ThrowErrorEvents, and the method still returns true.
                return true;
            }

            var sendData = CoMoRequestFactory.BuildWriteRequest(new byte[0], 7, 1);
            await Transporter.WriteAndListenSingleNotifyAsync(Addresses.DeviceConfigAddress, sendData, OnSelfTestRequestedAsync, this);


            return true;
        }

        /// <summary>
        /// The notification callback accepts any header and payload.
        /// </summary>
        private Task<bool> OnSelfTestRequestedAsync(byte[] header, byte[] payload) => Task.FromResult(true);
    }
}
