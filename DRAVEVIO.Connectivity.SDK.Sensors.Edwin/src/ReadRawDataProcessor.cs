/*
 * Reads a raw time-series capture from the sensor over Bluetooth. ExecuteAsync first gets the
 * firmware revision through a nested processor. For firmware 4.0.0 or later it also reads the
 * settings to learn whether tri-axis reading is enabled, and both values set the expected byte
 * count. It then reads the time-series characteristic repeatedly, while OnDataReceivedAsync
 * appends each chunk to a collector, reports progress and clears the loop flag once the expected
 * size is reached. A denied permission also clears the flag, so the loop ends.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors
{
    internal class ReadRawDataProcessor : EdwinProcessor<object, EdwinRawData, IReadRawDataListener>
    {
        /// <summary>
        /// Kept for the processor's lifetime; each run overwrites its tri-axis flag and data
        /// instead of creating a new instance.
        /// </summary>
        private readonly EdwinRawData _rawData;

        private readonly ReadFirmwareRevisionProcessor
            _readFirmwareProcessor;

        private readonly ReadSettingsProcessor _readSettingsProcessor;
        private ByteArrayCollector _rawDataCollector;
        private int _rawDataSize;
        private bool _readTimeSeriesData;

        public ReadRawDataProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _rawData = new EdwinRawData();
            _readFirmwareProcessor = new ReadFirmwareRevisionProcessor(transporter);
            _readSettingsProcessor = new ReadSettingsProcessor(transporter);
        }

        protected override async Task<EdwinRawData> ExecuteAsync(object obj)
        {
            // Set before reading so that a flag cleared by an earlier run, through completion or
            // permission denial, does not skip the loop.
            _readTimeSeriesData = true;

            var firmware = await GetFirmwareVersionAsync();

            _rawData.IsTriAxisReadEnabled = await GetTriAxisReadFlagAsync(firmware);

            _rawDataSize = SensorParameters.GetRawDataSize(firmware, _rawData.IsTriAxisReadEnabled);

            // A fresh collector per run, sized to the expected total, so bytes from an earlier
            // capture are not counted toward this one.
            _rawDataCollector = new ByteArrayCollector(_rawDataSize);
            // Each read passes one chunk to OnDataReceivedAsync; the loop repeats until that
            // callback or HandlePermissionDenied clears the flag.
            while (_readTimeSeriesData)
            {
                await Transporter.ReadFromCharacteristicAsync(Characteristics.Timeseries,
                    OnDataReceivedAsync, this);
            }

            Listeners.DispatchEvents(p => p.OnRawDataEnd(_rawData));

            return _rawData;
        }

        private async Task<bool> OnDataReceivedAsync(byte[] data)
        {
            _rawDataCollector.Collect(data);
            // Example: with an expected size of 1000 and 400 bytes collected, listeners get
            // progress 400 of 1000; the chunk that completes the collector stores the data and
            // stops the loop instead of reporting progress.
            if (!_rawDataCollector.IsComplete())
            {
                Listeners.DispatchEvents(
                    p => p.OnRawDataProgress(_rawDataCollector.GetRxCount(), _rawDataSize));
            }
            else
            {
                _rawData.Data = _rawDataCollector.GetData();
                _readTimeSeriesData = false;
            }

            return await Task.FromResult(false);
        }

        protected override bool HandlePermissionDenied()
        {
            // Without this, the while loop in ExecuteAsync would keep issuing reads after access
            // was refused.
            _readTimeSeriesData = false;
            return base.HandlePermissionDenied();
        }

        private async Task<string> GetFirmwareVersionAsync()
        {
            var firmware = await _readFirmwareProcessor.ExecuteCommandAsync(null, false);
            if (firmware == null)
                ThrowErrorEvents(new EdwinError(EdwinErrorType.FirmwareCouldNotBeRead));
            return firmware;
        }

        private async Task<bool> GetTriAxisReadFlagAsync(string firmware)
        {
            // Firmware older than 4.0.0 is treated as having tri-axis reading off, so the settings
            // are read only from that revision on.
            if ((EdwinVersion) firmware >= FirmwareVersions.Ver4_0_0)
            {
                var settings = await _readSettingsProcessor.ExecuteCommandAsync(firmware, false);
                if (settings == null)
                    ThrowErrorEvents(new EdwinError(EdwinErrorType.NoResponse));
                // Bit 10 of the settings flags holds the tri-axis flag.
                return ByteUtils.GetBit(settings.Flags, 10);
            }

            return false;
        }
    }
}
