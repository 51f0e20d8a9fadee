/*
 * Decodes the sensor's battery mode from the manufacturer-specific data in its discovered BLE
 * advertisement, without sending any request, so the result is produced synchronously. A firmware
 * version passed in by the caller decides whether the feature is supported. Without one, the
 * manufacturer ID inside that same advertisement data decides. Listeners get OnBatteryModeRead
 * only when a mode was decoded; otherwise the returned value stays null.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal class ReadBatteryModeProcessor : CoMoProcessor<string, CoMoBatteryMode?, IReadBatteryModeListener>
    {
        public ReadBatteryModeProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override Task<CoMoBatteryMode?> ExecuteAsync(string firmwareVersion)
        {
            var device = Transporter.DeviceConnection.Device.DiscoveredDevice as IBleDevice;
            // 0xFF is the BLE AD type for manufacturer-specific data; the first such record is
            // taken, and a missing device, record list or record gives null.
            var data = device?.AdvertisementRecords?.FirstOrDefault(a => a.Type == 0xFF)?.Data;
            CoMoBatteryMode? mode = null;

            if (data == null)
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.ResponseError));
            }

            // A non-empty version must parse, via ToVersion, to at least 5.6.6; a null or empty
            // version falls back to requiring the advertised manufacturer ID "BD06".
            bool supportedFirmware = !string.IsNullOrEmpty(firmwareVersion) ? firmwareVersion.ToVersion() >= "5.6.6".ToVersion() : data.GetManufacturerId() == "BD06";

            if (supportedFirmware)
            {
                // The null-forgiving operator relies on the null case having been reported as
                // ResponseError above.
                mode = CoMoDecoder.DecodeBatteryMode(data!);
                Listeners.DispatchEvents(p => p.OnBatteryModeRead(mode.Value));
            }
            else
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.FeatureNotSupported));
            }

            // mode is still null on the unsupported path.
            return Task.FromResult(mode);
        }
    }
}
