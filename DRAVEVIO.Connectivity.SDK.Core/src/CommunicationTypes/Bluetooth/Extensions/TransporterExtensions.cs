using System;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Extensions
{
    public static class TransporterExtensions
    {
        /// <summary>
        /// Writes the request and hands the first notification to the callback, whatever it
        /// returns. A missing answer ends in a TimeoutException.
        /// </summary>
        public static Task WriteAndListenSingleNotifyAsync(this BluetoothTransporter transporter, BluetoothFullAddress address, byte[] data, Func<byte[], Task<bool>> callback)
        {
            return ListenAsync(transporter, address.ListenAddress, () => transporter.WriteToCharacteristicAsync(address.WriteAddress, data),
                async received =>
                {
                    await callback(received);
                    return false;
                }, null);
        }

        /// <summary>
        /// Writes the request and hands notifications to the callback until it returns false.
        /// </summary>
        public static Task WriteAndListenNotifyUntilCompletedAsync(this BluetoothTransporter transporter, BluetoothFullAddress address, byte[] data, Func<byte[], Task<bool>> callback, TimeSpan? timeout = null)
        {
            return ListenAsync(transporter, address.ListenAddress, () => transporter.WriteToCharacteristicAsync(address.WriteAddress, data), callback, timeout);
        }

        /// <summary>
        /// Listens first, then runs the write, so no early answer is lost; ends when the callback
        /// returns false or throws (its exception is rethrown here) or the timeout passes.
        /// </summary>
        public static async Task ListenAsync(this BluetoothTransporter transporter, BluetoothAddress listenAddress, Func<Task> write, Func<byte[], Task<bool>> callback, TimeSpan? timeout)
        {
            var done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            Exception error = null;
            await transporter.StartListenCharacteristicAsync(listenAddress, async received =>
            {
                var goOn = false;
                try
                {
                    if (received == null)
                        throw new TimeoutException("The device did not answer in time");
                    goOn = await callback(received);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                if (!goOn)
                {
                    await transporter.StopListenCharacteristicAsync(listenAddress, false);
                    done.TrySetResult(true);
                }
                return true;
            }, timeout);

            try
            {
                await write();
            }
            catch
            {
                await transporter.StopListenCharacteristicAsync(listenAddress, false);
                throw;
            }
            await done.Task;
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }
    }
}
