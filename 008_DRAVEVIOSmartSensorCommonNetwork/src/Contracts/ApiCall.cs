using System;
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

        public Action<T> Success { get; private set; }

        public Action<ApiError> Failure { get; private set; }

        public IApiCall<T> OnSuccess(Action<T> onSuccess)
        {
            Success += onSuccess;
            return this;
        }

        public IApiCall<T> OnFailure(Action<ApiError> onFailure)
        {
            Failure += onFailure;
            return this;
        }
    }
}
