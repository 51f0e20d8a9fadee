/*
 * Adapts the Core transporter exchanges for CoMo processors by wrapping each processor callback in
 * a lambda that passes every raw notification, with that callback, to the dispatcher. The three
 * methods differ only in the Core exchange they call: a single reply, replies until the callback
 * stops listening, or listening before a caller-supplied write runs. ReadBatteryProcessor and
 * ReadSelfTestProcessor pass themselves as the dispatcher.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using CoreExtensions = DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Extensions.TransporterExtensions;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions
{
    /// <summary>
    /// The Core exchanges, with each notification going through the processor's dispatcher, which
    /// splits header and payload and raises protocol errors.
    /// </summary>
    internal static class TransporterExtensions
    {
        public static Task WriteAndListenSingleNotifyAsync(this BluetoothTransporter transporter, BluetoothFullAddress address, byte[] dataToWrite, OnDataReceivedHandler dataReceivedCallback, IDataReceivedDispatcher dispatcher)
        {
            return CoreExtensions.WriteAndListenSingleNotifyAsync(transporter, address, dataToWrite,
                received => dispatcher.DispatchDataReceivedAsync(received, dataReceivedCallback));
        }

        public static Task WriteAndListenNotifyUntilCompletedAsync(this BluetoothTransporter transporter, BluetoothFullAddress address, byte[] dataToWrite, OnDataReceivedHandler dataReceivedCallback, IDataReceivedDispatcher dispatcher, TimeSpan? timeout = null)
        {
            // The timeout passes through unchanged, so null leaves the wait limit to Core.
            return CoreExtensions.WriteAndListenNotifyUntilCompletedAsync(transporter, address, dataToWrite,
                received => dispatcher.DispatchDataReceivedAsync(received, dataReceivedCallback), timeout);
        }

        /// <summary>
        /// Listens first, then runs the write operation (for multi-packet writes).
        /// </summary>
        public static Task WriteWithActionAndListenUntilCompleteAsync(this BluetoothTransporter transporter, BluetoothFullAddress address, Func<Task> writeOperation, OnDataReceivedHandler dataReceivedCallback, IDataReceivedDispatcher dispatcher, TimeSpan? timeout = null)
        {
            // Only address.ListenAddress reaches Core and nothing is written here, so
            // writeOperation must send every packet while the one listener gathers the replies.
            return CoreExtensions.ListenAsync(transporter, address.ListenAddress, writeOperation,
                received => dispatcher.DispatchDataReceivedAsync(received, dataReceivedCallback), timeout);
        }
    }
}
