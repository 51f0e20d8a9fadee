using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Common.Network.Contracts
{
    public interface IApiInvoker
    {
        /// <summary>
        /// Runs the call and its handlers; gives the result, or the default on failure.
        /// </summary>
        Task<T> InvokeAsync<T>(IApiCall<T> apiCall);

        void AddApiErrorHandler(IApiErrorHandler handler);

        void RemoveApiErrorHandler(IApiErrorHandler handler);
    }
}
