using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.Network.Error;

namespace DRAVEVIO.SmartSensor.Common.Network.Contracts
{
    /// <summary>
    /// A REST call not yet run, with its handlers; IApiInvoker runs it.
    /// </summary>
    public interface IApiCall<T>
    {
        IApiCall<T> OnSuccess(Action<T> onSuccess);

        IApiCall<T> OnFailure(Action<ApiError> onFailure);

        /// <summary>
        /// An async handler: IApiInvoker.InvokeAsync returns once it has ended.
        /// </summary>
        IApiCall<T> OnSuccess(Func<T, Task> onSuccess);

        IApiCall<T> OnFailure(Func<ApiError, Task> onFailure);
    }

    public static class ApiCallExtensions
    {
        /// <summary>
        /// The same as IApiCall.OnSuccess, for callers that name the result type.
        /// </summary>
        public static IApiCall<T> OnSuccess<T>(this IApiCall<T> apiCall, Action<T> onSuccess) => apiCall.OnSuccess(onSuccess);

        public static IApiCall<T> OnSuccess<T>(this IApiCall<T> apiCall, Func<T, Task> onSuccess) => apiCall.OnSuccess(onSuccess);
    }
}
