/*
 * Runs a subclass's command in up to three attempts and turns its final failure into listener
 * calls. ExecuteCommandAsync first looks for a result kept in the Bluetooth connection's data.
 * Otherwise it calls ExecuteAsync, bounded by the token, and retries after a pause while
 * IsRetryWanted agrees. On the last failure it runs CancelAsync if the token caused it, converts a
 * Refit ApiException through the REST transporter's error factory, dispatches OnError or OnFail,
 * and then throws or returns the default value.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi.Models;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using Microsoft.Extensions.Logging;

namespace DRAVEVIO.Connectivity.SDK.Core.Processor
{
    /// <summary>
    /// Runs one command over a transporter: retries while the subclass asks for it, cancels on
    /// the token, and reports the final error to the listeners (OnError for a device error,
    /// OnFail for anything else).
    /// </summary>
    public abstract class CommandProcessorBase<TInput, TOutput, TListener, TTransporter, TError> : ICommandProcessor<TInput, TOutput, TListener>
        where TListener : IDeviceCommandListener<TError>
        where TError : CommandErrorBase
    {
        /// <summary>
        /// Counts the first run too: a command that keeps failing runs three times, with two pauses
        /// between.
        /// </summary>
        private const int MaxAttempts = 3;
        /// <summary>
        /// The pause takes no token, so a cancellation during it is noticed at the start of the
        /// next attempt.
        /// </summary>
        private static readonly TimeSpan RetryDelay = TimeSpan.FromMilliseconds(500);

        protected CommandProcessorBase(TTransporter transporter)
        {
            Transporter = transporter;
        }

        protected TTransporter Transporter { get; }

        /// <summary>
        /// This class dispatches only errors and failures to these listeners, never results.
        /// </summary>
        protected List<TListener> Listeners { get; } = new List<TListener>();

        /// <summary>
        /// When set, the processor runs once per device connection and later runs return the
        /// first result.
        /// </summary>
        protected bool ExecuteOncePerConnection { get; set; }

        public void RegisterListener(TListener listener) => Listeners.Add(listener);

        /// <summary>
        /// Throws by default; DeviceCommandBase calls the other overload with false and gets the
        /// default value instead.
        /// </summary>
        public Task<TOutput> ExecuteCommandAsync(TInput input = default, bool throwOnError = true) => ExecuteCommandAsync(input, throwOnError, CancellationToken.None);

        public async Task<TOutput> ExecuteCommandAsync(TInput input, bool throwOnError, CancellationToken cancellationToken)
        {
            // Null for any transporter other than BluetoothTransporter, which turns the
            // once-per-connection cache off.
            var connectionData = (Transporter as BluetoothTransporter)?.DeviceConnection?.Data;
            // Keyed by the concrete processor type, so processors of one type share a result on a
            // connection.
            var onceKey = GetType().FullName + ".Result";
            // A null result never matches the pattern, so it runs the command again; a stored
            // value-type default such as false is returned.
            if (ExecuteOncePerConnection && connectionData?[onceKey] is TOutput earlier)
                return earlier;

            // CancelAsync runs where the cancellation is caught: a token callback could be
            // unregistered by this method's own cleanup before it ran.
            {
                for (var attempt = 1; ; attempt++)
                {
                    try
                    {
                        // Checked before every attempt, including the one after a pause.
                        cancellationToken.ThrowIfCancellationRequested();
                        // WaitAsync stops waiting when the token fires, with an
                        // OperationCanceledException, but the subclass's task itself keeps
                        // running.
                        var output = await ExecuteAsync(input).WaitAsync(cancellationToken);
                        // Only a successful output is stored.
                        if (ExecuteOncePerConnection && connectionData != null)
                            connectionData[onceKey] = output;
                        return output;
                    }
                    catch (Exception ex) when (attempt < MaxAttempts && !cancellationToken.IsCancellationRequested && IsRetryWanted(ex))
                    {
                        LogUtils.Log($"{GetType().Name}: retry {attempt} after {ex.Message}", LogLevel.Debug);
                        await Task.Delay(RetryDelay);
                    }
                    catch (Exception ex)
                    {
                        // An OperationCanceledException without a cancelled token skips
                        // CancelAsync.
                        if (ex is OperationCanceledException && cancellationToken.IsCancellationRequested)
                            await CancelSilentlyAsync();
                        var reported = WrapRestError(ex);
                        // A SensorErrorException whose error is not a TError goes to OnFail.
                        if (reported is SensorErrorException sensorError && sensorError.Error is TError error)
                            Listeners.DispatchEvents(p => p.OnError(error));
                        else
                            Listeners.DispatchEvents(p => p.OnFail(reported));
                        if (throwOnError)
                            throw reported;
                        // null for reference types, zero or false for value types.
                        return default;
                    }
                }
            }
        }

        protected abstract Task<TOutput> ExecuteAsync(TInput input);

        protected virtual Task CancelAsync() => Task.CompletedTask;

        /// <summary>
        /// Without an override, no exception other than UnauthorizedAccessException is ever
        /// retried.
        /// </summary>
        protected virtual bool HandleExceptionToRetry(Exception exception) => false;

        /// <summary>
        /// Called when the device refuses a read; true runs the command again.
        /// </summary>
        protected virtual bool HandlePermissionDenied() => false;

        /// <summary>
        /// Always throws: the error leaves the processor as a SensorErrorException.
        /// </summary>
        protected void ThrowErrorEvents(TError error)
        {
            // The exception passes through the retry filter, so HandleExceptionToRetry may run the
            // command again.
            throw new SensorErrorException(error);
        }

        private bool IsRetryWanted(Exception exception)
        {
            // A refused read goes only to HandlePermissionDenied, never to HandleExceptionToRetry.
            return exception is UnauthorizedAccessException ? HandlePermissionDenied() : HandleExceptionToRetry(exception);
        }

        private async Task CancelSilentlyAsync()
        {
            try
            {
                // Its exceptions are logged so they do not replace the error being reported.
                await CancelAsync();
            }
            catch (Exception ex)
            {
                LogUtils.Log($"{GetType().Name}: cancel failed: {ex.Message}", LogLevel.Warning);
            }
        }

        private Exception WrapRestError(Exception exception)
        {
            // The status code and body of the ApiException are passed on, and the ApiException
            // itself becomes the inner exception.
            if (exception is Refit.ApiException apiException && Transporter is RestApiTransporter rest && rest.ErrorFactory != null)
                return rest.ErrorFactory.BuildSensorErrorException(new RestErrorException(apiException.StatusCode, apiException.Content, apiException));
            return exception;
        }
    }
}
