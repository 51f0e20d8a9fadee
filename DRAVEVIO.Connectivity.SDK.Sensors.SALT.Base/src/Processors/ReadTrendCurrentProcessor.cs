/*
 * Builds a SALT trend reading from the advertisement records cached on the discovered Bluetooth
 * device, then notifies listeners and returns it.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors
{
    /// <summary>
    /// Decodes the current trend from the latest advertisement (TX power level and manufacturer
    /// data); nothing is sent to the sensor.
    /// </summary>
    internal class ReadTrendCurrentProcessor : SALTProcessor<object, SALTTrend, IReadTrendCurrentListener>
    {
        private const int TxPowerLevelRecordType = 0x0A;

        public ReadTrendCurrentProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override Task<SALTTrend> ExecuteAsync(object _)
        {
            // If the discovered device is not an IBleDevice, the cast yields null, records stays
            // null, and the check below reports an error.
            var records = (Transporter.DeviceConnection.Device.DiscoveredDevice as IBleDevice)?.AdvertisementRecords;
            var powerLevel = records?.FirstOrDefault(r => r.Type == TxPowerLevelRecordType)?.Data;
            // Only the first record of each type is used; later records of the same type are
            // ignored.
            var manufacturerData = records?.FirstOrDefault(r => r.Type == BleAdvertisementRecordType.ManufacturerSpecific)?.Data;
            // The decoder only gets manufacturer data of at least 12 bytes; shorter data, or a
            // missing record of either kind, ends in an InvalidResponse error.
            if (powerLevel == null || manufacturerData == null || manufacturerData.Length < 12)
                ThrowErrorEvents(new SALTError(SALTErrorType.InvalidResponse));

            var trend = SALTDecoder.BuildTrendData(powerLevel, manufacturerData);
            // Listeners are told before the result is returned, and the returned task is already
            // completed because no I/O happens.
            Listeners.DispatchEvents(p => p.OnReadTrendCurrent(trend));
            return Task.FromResult(trend);
        }
    }
}
