/*
 * Reads the sensor's self-test result. ExecuteAsync uses the firmware revision it is given, or
 * fetches it through a nested processor when given null, because decoding depends on it. It then
 * performs a single read of the self-test characteristic. The read's callback decodes the bytes
 * into _selfTest before listeners are notified and the result is returned.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors
{
    internal class ReadSelfTestProcessor : EdwinProcessor<string, EdwinSelfTestData,
        IReadSelfTestListener>
    {
        private readonly ReadFirmwareRevisionProcessor
            _readFirmwareProcessor;
        private EdwinSelfTestData _selfTest;
        /// <summary>
        /// Held in a field because the read callback has no other way to get the revision it needs
        /// for decoding.
        /// </summary>
        private string _firmware;

        public ReadSelfTestProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareRevisionProcessor(transporter);
        }

        protected override async Task<EdwinSelfTestData> ExecuteAsync(string firmware)
        {
            _firmware = firmware;
            if (_firmware == null)
            {
                _firmware = await _readFirmwareProcessor.ExecuteCommandAsync(null, false);
                if (_firmware == null)
                    ThrowErrorEvents(new EdwinError(EdwinErrorType.FirmwareCouldNotBeRead));
            }

            await Transporter.ReadFromCharacteristicAsync(Characteristics.SelfTest,
                OnDataReceivedAsync, this);
            Listeners.DispatchEvents(p => p.OnSelfTestRead(_selfTest));
            return _selfTest;
        }

        private Task<bool> OnDataReceivedAsync(byte[] data)
        {
            // Replaces the previous result each time the characteristic delivers data.
            _selfTest = EdwinDecoder.BuildSelfTest(data, _firmware);
            return Task.FromResult(false);
        }
    }
}
