using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.Network.Error;

namespace DRAVEVIO.SmartSensor.Common.Network.Contracts
{
    public abstract class ApiCall
    {
        /// <summary>
        /// A call that may wait for the network: offline it succeeds with the default result (false: not sent).
        /// </summary>
        internal bool SucceedsOffline { get; set; }
    }

    internal class ApiCall<T> : ApiCall, IApiCall<T>
    {
        public ApiCall(Func<Task<T>> body)
        {
            Body = body;
        }

        public Func<Task<T>> Body { get; }

        private readonly List<Func<T, Task>> _success = new List<Func<T, Task>>();
        private readonly List<Func<ApiError, Task>> _failure = new List<Func<ApiError, Task>>();

        /// <summary>
        /// Runs the success handlers in turn, each to its end (an async one included).
        /// </summary>
        public async Task SuccessAsync(T result)
        {
            foreach (var handler in _success.ToArray())
                await handler(result);
        }

        public async Task FailureAsync(ApiError error)
        {
            foreach (var handler in _failure.ToArray())
                await handler(error);
        }

        public IApiCall<T> OnSuccess(Action<T> onSuccess) => OnSuccess(result => { onSuccess(result); return Task.CompletedTask; });

        public IApiCall<T> OnSuccess(Func<T, Task> onSuccess)
        {
            _success.Add(onSuccess);
            return this;
        }

        public IApiCall<T> OnFailure(Action<ApiError> onFailure) => OnFailure(error => { onFailure(error); return Task.CompletedTask; });

        public IApiCall<T> OnFailure(Func<ApiError, Task> onFailure)
        {
            _failure.Add(onFailure);
            return this;
        }
    }
}
