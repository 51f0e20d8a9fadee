using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using Microsoft.Extensions.Logging;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Extensions
{
    internal static class TransporterExtensions
    {
        /// <summary>
        /// Reads the characteristic and hands the value to the callback, again while the callback
        /// returns true. A refused read leaves as UnauthorizedAccessException, which the processor
        /// handles in HandlePermissionDenied.
        /// </summary>
        public static async Task ReadFromCharacteristicAsync(this BluetoothTransporter transporter, BluetoothAddress address, Func<byte[], Task<bool>> callback, object processor)
        {
            do
            {
                LogUtils.Log($"{processor.GetType().Name}: reading {address.Characteristic}", LogLevel.Debug);
            }
            while (await callback(await transporter.ReadFromCharacteristicAsync(address)));
        }
    }
}
