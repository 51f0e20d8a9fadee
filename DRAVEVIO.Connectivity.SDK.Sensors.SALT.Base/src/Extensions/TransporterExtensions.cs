/*
 * Adds SALT credit-based flow control around the generic Bluetooth transporter operations. Two
 * byte counters, sensor credits and app credits, live in the connection's Data dictionary under
 * the keys "SALTProcessor.SensorCredit" and "SALTProcessor.AppCredit". The helpers that write a
 * byte array consume one app credit before writing. Each non-null notification consumes one sensor
 * credit before the dispatcher sees it. Consuming a sensor credit can trigger
 * GrantCreditIfNeededAsync, which writes a top-up to the grant characteristic and records the
 * sensor count as 255. The two listen-until-complete helpers finish through a TaskCompletionSource
 * set inside the notification callback, then rethrow any exception that callback captured.
 */
using System;
using System.Threading.Tasks;

using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base;
using Microsoft.Extensions.Logging;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Extensions
{
    internal static class TransporterExtensions
    {
        public static async Task ListenUntilCompleteAsync(this BluetoothTransporter transporter, BluetoothFullAddress address, OnDataReceivedHandler dataReceivedCallback, IDataReceivedDispatcher dispatcher, TimeSpan? timeOut = null)
        {
            // Signalled once listening ends. The caller waits on this rather than on
            // StartListenCharacteristicAsync to learn when the stream has finished.
            var isCompleted = new TaskCompletionSource<bool>();
            // Holds a failure raised inside the callback so it can be rethrown on the caller's
            // path, instead of being lost inside the notification handler.
            Exception exception = null;
            await transporter.StartListenCharacteristicAsync(address.ListenAddress,
                async (receivedData) =>
                {
                    var goOn = false;

                    try
                    {
                        // A null payload is treated as the listen timing out, and it ends the
                        // session with a TimeoutException.
                        if (receivedData == null)
                            throw new TimeoutException();

                        // The credit is taken before dispatch. If the sensor count is already
                        // zero, this throws and the session stops even if the handler would
                        // continue.
                        await transporter.ConsumeSensorCreditAsync();

                        // The dispatcher's result decides whether more notifications are expected.
                        // False, or any exception above, stops listening.
                        goOn = await dispatcher.DispatchDataReceivedAsync(receivedData, dataReceivedCallback);
                    }
                    catch (Exception ex)
                    {
                        exception = ex;
                    }
                    finally
                    {
                        if (!goOn)
                        {
                            try
                            {
                                // A failure to stop is only logged, so it cannot replace the
                                // captured exception or keep the caller waiting.
                                await transporter.StopListenCharacteristicAsync(address.ListenAddress, false);
                            }
                            catch (Exception ex)
                            {
                                LogUtils.Log(ex.Message, LogLevel.Error);
                            }
                            finally
                            {
                                // TrySetResult, unlike SetResult, does not throw if an earlier
                                // notification already signalled completion.
                                isCompleted.TrySetResult(true);
                            }
                        }
                    }

                    // The returned value is always true; ending the session is done by the
                    // explicit stop above.
                    return true;
                }, timeOut);

            await isCompleted.Task;

            // The callback's failure surfaces here, after completion, on the caller's path.
            if (exception != null)
                throw exception;
        }

        public static async Task WriteWithActionAndListenUntilCompleteAsync(this BluetoothTransporter transporter, BluetoothFullAddress address, Func<Task> writeOperation, OnDataReceivedHandler dataReceivedCallback, IDataReceivedDispatcher dispatcher, TimeSpan? timeOut = null)
        {
            var isCompleted = new TaskCompletionSource<bool>();
            Exception exception = null;
            // Listening starts before the write so a reply triggered by the write cannot arrive
            // before the callback is attached. The callback matches the one in
            // ListenUntilCompleteAsync.
            await transporter.StartListenCharacteristicAsync(address.ListenAddress,
                 async (receivedData) =>
                 {
                     var goOn = false;
                     try
                     {
                         if (receivedData == null)
                             throw new TimeoutException();

                         await transporter.ConsumeSensorCreditAsync();

                         goOn = await dispatcher.DispatchDataReceivedAsync(receivedData, dataReceivedCallback);
                     }
                     catch (Exception ex)
                     {
                         exception = ex;
                     }
                     finally
                     {
                         if (!goOn)
                         {
                             try
                             {
                                 await transporter.StopListenCharacteristicAsync(address.ListenAddress, false);
                             }
                             catch (Exception ex)
                             {
                                 LogUtils.Log(ex.Message, LogLevel.Error);
                             }
                             finally
                             {
                                 isCompleted.TrySetResult(true);
                             }
                         }
                     }
                     return true;

                 }, timeOut);
            try
            {
                // writeOperation is caller-supplied, and no app credit is consumed for it here.
                await writeOperation();
            }
            catch
            {
                // If the write fails, listening is stopped and the write's exception is rethrown
                // without waiting for a notification.
                try
                {
                    await transporter.StopListenCharacteristicAsync(address.ListenAddress, false);
                }
                catch (Exception ex)
                {
                    LogUtils.Log(ex.Message, LogLevel.Error);
                }
                throw;
            }
            await isCompleted.Task;

            if (exception != null)
                throw exception;
        }

        public static async Task WriteAndListenSingleNotifyAsync(this BluetoothTransporter transporter, BluetoothFullAddress address, byte[] dataToWrite, OnDataReceivedHandler dataReceivedCallback, IDataReceivedDispatcher dispatcher)
        {
            // The app credit is taken before the write is sent, and this call may wait for the app
            // count to become positive again.
            await transporter.ConsumeAppCreditAsync();

            // Fully qualified so the core implementation of the same name is called rather than
            // this class's extension.
            await DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Extensions.TransporterExtensions.WriteAndListenSingleNotifyAsync(transporter, address, dataToWrite,
                async (receivedData) =>
                {
                    // Each notification costs one sensor credit before it reaches the dispatcher,
                    // whose result is handed back to the core helper.
                    await transporter.ConsumeSensorCreditAsync();

                    return await dispatcher.DispatchDataReceivedAsync(receivedData, dataReceivedCallback);
                });
        }

        public static async Task WriteAndListenNotifyUntilCompletedAsync(this BluetoothTransporter transporter, BluetoothFullAddress address, byte[] dataToWrite, OnDataReceivedHandler dataReceivedCallback, IDataReceivedDispatcher dispatcher, TimeSpan? timeout = null)
        {
            await transporter.ConsumeAppCreditAsync();

            await DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Extensions.TransporterExtensions.WriteAndListenNotifyUntilCompletedAsync(transporter, address, dataToWrite,
                async (receivedData) =>
                {
                    await transporter.ConsumeSensorCreditAsync();

                    return await dispatcher.DispatchDataReceivedAsync(receivedData, dataReceivedCallback);
                }, timeout);
        }

        /// <summary>
        /// Costs one app credit per write, like the write-and-listen helpers.
        /// </summary>
        public static async Task WriteToCharacteristicAndConsumeCreditAsync(this BluetoothTransporter transporter, BluetoothAddress address, byte[] dataToWrite)
        {
            await transporter.ConsumeAppCreditAsync();
            await transporter.WriteToCharacteristicAsync(address, dataToWrite);
        }

        /// <summary>
        /// Tops the sensor credit count back up once it falls below 100.
        /// </summary>
        public static async Task GrantCreditIfNeededAsync(this BluetoothTransporter transporter)
        {
            var currentCredits = GetCurrentSensorCredits(transporter);

            if (currentCredits >= 100)
                return;

            // Requests exactly the difference to 255. Example: 40 remaining gives a request of
            // 215, and 40 + 215 = 255 is stored.
            byte requestedCredit = (byte)(0xFF - currentCredits);

            var dataToWrite = new byte[] { requestedCredit };
            await transporter.WriteToCharacteristicAsync(Addresses.GrantCreditsAddress, dataToWrite);

            // Because the request is the exact difference, the Math.Min cap always yields 255.
            var newCredits = Math.Min(0xFF, currentCredits + requestedCredit);
            transporter.DeviceConnection.Data["SALTProcessor.SensorCredit"] = (byte)newCredits;
            LogUtils.Log($"[SensorCredit] Granted: {requestedCredit} Total: {newCredits}", LogLevel.Debug);
        }

        private static byte GetCurrentSensorCredits(BluetoothTransporter transporter)
        {
            // A null or non-byte entry reads as zero credits.
            return (transporter.DeviceConnection.Data["SALTProcessor.SensorCredit"] as byte?) ?? 0;
        }

        private static byte GetCurrentAppCredits(BluetoothTransporter transporter)
        {
            return (transporter.DeviceConnection.Data["SALTProcessor.AppCredit"] as byte?) ?? 0;
        }

        private static async Task ConsumeSensorCreditAsync(this BluetoothTransporter transporter, byte creditsAmount = 1)
        {
            var exitingCredits = GetCurrentSensorCredits(transporter);

            // With zero credits stored, the call throws before Data is changed.
            if (exitingCredits <= 0)
            {
                throw new Exception($"There are not enough sensor credits available. Needed: {creditsAmount}");
            }

            var newCredits = exitingCredits - creditsAmount;
            transporter.DeviceConnection.Data["SALTProcessor.SensorCredit"] = (byte)newCredits;
            LogUtils.Log($"[SensorCredit] Consumed: {creditsAmount} Remaining: {newCredits}", LogLevel.Debug);

            // The check uses the count before consumption. At 100, the count becomes 99 and is
            // then topped up; at 101, it becomes 100 and no grant is attempted.
            if (exitingCredits <= 100)
            {
                await transporter.GrantCreditIfNeededAsync();
            }
        }

        private static async Task ConsumeAppCreditAsync(this BluetoothTransporter transporter, byte creditsAmount = 1)
        {
            var exitingCredits = GetCurrentAppCredits(transporter);

            if (exitingCredits <= 0)
            {
                throw new Exception($"There are not enough app credits available. Needed: {creditsAmount}");
            }

            var newCredits = exitingCredits - creditsAmount;
            transporter.DeviceConnection.Data["SALTProcessor.AppCredit"] = (byte)newCredits;
            LogUtils.Log($"[AppCredit] Consumed: {creditsAmount} Remaining: {newCredits}", LogLevel.Debug);

            // After taking a credit, waits until the stored app count is above zero again, polling
            // up to 100 times at 100 ms, about 10 seconds in all; this method never raises the
            // count itself. Example: 5 becomes 4 and returns at once, while 1 becomes 0 and starts
            // waiting.
            for (int i = 0; i < 100; i++)
            {
                if (GetCurrentAppCredits(transporter) > 0)
                {
                    return;
                }
                await Task.Delay(100);
            }

            // If the count is still zero after polling, the operation is aborted with an exception
            // before any write happens.
            if (GetCurrentAppCredits(transporter) <= 0)
                throw new Exception("App Credits have not been granted");
        }
    }
}
