/*
 * Builds one flow step around a command processor with a fluent API: each setter stores a delegate
 * and returns the same task, so the calls chain. When the step runs, its condition gates it and
 * its parameter delegate supplies the input. The outcome is then routed to the success, error or
 * fail handlers. The non-generic base lets one flow hold steps of different types.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;

namespace DRAVEVIO.Connectivity.SDK.Core.Processor
{
    /// <summary>
    /// A flow step that runs a processor, with its condition, parameter and handlers.
    /// </summary>
    public abstract class ProcessorTask : IFlowTask
    {
        protected ProcessorTask(string key)
        {
            Key = key;
        }

        public string Key { get; }

        public abstract Task InvokeAsync();

        /// <summary>
        /// The generic arguments can be inferred from the processor argument.
        /// </summary>
        public static ProcessorTask<TInput, TOutput, TListener, TError> New<TInput, TOutput, TListener, TError>(
            CommandProcessorBase<TInput, TOutput, TListener, BluetoothTransporter, TError> processor, string key)
            where TListener : IDeviceCommandListener<TError>
            where TError : CommandErrorBase
        {
            return new ProcessorTask<TInput, TOutput, TListener, TError>(processor, key);
        }
    }

    public class ProcessorTask<TInput, TOutput, TListener, TError> : ProcessorTask
        where TListener : IDeviceCommandListener<TError>
        where TError : CommandErrorBase
    {
        private readonly CommandProcessorBase<TInput, TOutput, TListener, BluetoothTransporter, TError> _processor;
        /// <summary>
        /// A null condition means the step always runs. A null parameter means the processor
        /// receives default(TInput).
        /// </summary>
        private Func<bool> _condition;
        private Func<TInput> _parameter;
        private Action _onBegin;
        private Action<TOutput> _onSuccess;
        private Action<TError> _onError;
        private Action<Exception> _onFail;
        private Func<TError, bool> _ignoreError;

        internal ProcessorTask(CommandProcessorBase<TInput, TOutput, TListener, BluetoothTransporter, TError> processor, string key) : base(key)
        {
            _processor = processor;
        }

        public ProcessorTask<TInput, TOutput, TListener, TError> ExecuteIf(Func<bool> condition) => With(() => _condition = condition);

        public ProcessorTask<TInput, TOutput, TListener, TError> SetParameter(Func<TInput> parameter) => With(() => _parameter = parameter);

        /// <summary>
        /// OnBegin, OnSuccess, OnError and OnFail combine with +=, so repeated calls add handlers.
        /// ExecuteIf, SetParameter and IgnoreError replace the earlier value instead.
        /// </summary>
        public ProcessorTask<TInput, TOutput, TListener, TError> OnBegin(Action action) => With(() => _onBegin += action);

        public ProcessorTask<TInput, TOutput, TListener, TError> OnSuccess(Action<TOutput> action) => With(() => _onSuccess += action);

        /// <summary>
        /// The output is cast through object, so T must be the runtime type of the output or a base
        /// of it. Otherwise the handler throws InvalidCastException when the step succeeds.
        /// </summary>
        public ProcessorTask<TInput, TOutput, TListener, TError> OnSuccess<T>(Action<T> action) => OnSuccess(output => action((T)(object)output));

        public ProcessorTask<TInput, TOutput, TListener, TError> OnError(Action<TError> action) => With(() => _onError += action);

        public ProcessorTask<TInput, TOutput, TListener, TError> OnFail(Action<Exception> action) => With(() => _onFail += action);

        public ProcessorTask<TInput, TOutput, TListener, TError> IgnoreError(Func<TError, bool> predicate) => With(() => _ignoreError = predicate);

        public ProcessorTask<TInput, TOutput, TListener, TError> IgnoreAllErrors() => IgnoreError(error => true);

        /// <summary>
        /// Skips the step when its condition is false. A device error goes to OnError and ends the
        /// step quietly when ignored; any other exception goes to OnFail. Both fail the step.
        /// </summary>
        public override async Task InvokeAsync()
        {
            // A skipped step runs no handlers and throws nothing.
            if (_condition != null && !_condition())
                return;
            _onBegin?.Invoke();
            TOutput output;
            try
            {
                // The parameter delegate is called here, at run time, so it can use results that
                // earlier steps stored.
                output = await _processor.ExecuteCommandAsync(_parameter != null ? _parameter() : default, true);
            }
            catch (SensorErrorException ex) when (ex.Error is TError error)
            {
                // Only a SensorErrorException carrying this step's error type gets here. OnError
                // runs before the ignore check, so it also sees errors that are then ignored, and
                // OnFail never runs for them.
                _onError?.Invoke(error);
                if (_ignoreError?.Invoke(error) == true)
                    return;
                // A bare throw keeps the original stack trace.
                throw;
            }
            catch (Exception ex)
            {
                // This handles every other exception, including a SensorErrorException built from
                // a REST error, whose Error is null.
                _onFail?.Invoke(ex);
                throw;
            }
            // This runs outside the try, so an exception thrown by a success handler is not passed
            // to OnFail.
            _onSuccess?.Invoke(output);
        }

        private ProcessorTask<TInput, TOutput, TListener, TError> With(Action set)
        {
            set();
            return this;
        }
    }
}
