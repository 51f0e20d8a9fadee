/*
 * Reads the battery voltage by writing a read request for the DeviceConfig.BatteryVoltage entry to
 * the device-config address and waiting for a single notification. The callback validates and
 * decodes the reply into _batteryVoltage. ExecuteAsync returns that field once the
 * write-and-listen call completes, so the two methods exchange the value only through it.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal class ReadBatteryProcessor : CoMoProcessor<object, float, IReadBatteryListener>
    {
        /// <summary>
        /// Set to -1 in the constructor and overwritten only when a valid reply is decoded.
        /// </summary>
        private float _batteryVoltage;

        public ReadBatteryProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _batteryVoltage = -1;
        }

        protected override async Task<float> ExecuteAsync(object data)
        {
            var sendData = CoMoRequestFactory.BuildReadRequest((byte)DeviceConfig.BatteryVoltage);
            await Transporter.WriteAndListenSingleNotifyAsync(Addresses.DeviceConfigAddress, sendData, OnDataReceivedAsync, this);
            return _batteryVoltage;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // A voltage reply must carry exactly four payload bytes; any other length is reported
            // as InvalidResponse and returns before _batteryVoltage is touched.
            if (payload.Length != 4)
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.InvalidResponse));
                return Task.FromResult(false);
            }

            // Header errors are checked before the payload is decoded and before listeners are
            // notified.
            HandleHeaderErrors(header, 0, true);
            _batteryVoltage = CoMoDecoder.BuildBatteryVoltage(payload);

            Listeners.DispatchEvents(p => p.OnBatteryRead(_batteryVoltage));

            return Task.FromResult(false);
        }
    }
}
