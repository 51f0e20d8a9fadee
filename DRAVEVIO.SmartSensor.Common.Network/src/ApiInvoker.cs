/*
 * Beyond the session and error-handler rules, the invoker treats a network failure on a call
 * marked SucceedsOffline as a success with a default result, and returns default on every failure
 * path, so callers get null, false or zero instead of an exception. The session is read before the
 * body runs and checked again after it fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;

namespace DRAVEVIO.SmartSensor.Common.Network
{
    /// <summary>
    /// Runs API calls with the session's token. A failure goes to the registered error handlers
    /// first, then to the call's OnFailure; a 401 ends the session the call was made with (OnSessionChanged(null)).
    /// </summary>
    public class ApiInvoker : IApiInvoker
    {
        private readonly ISessionStore _sessionStore;
        private readonly IConnectivityManager _connectivityManager;
        /// <summary>
        /// Handlers are asked in the order they were registered, and the first one to return true
        /// stops both the remaining handlers and the call's own failure callback.
        /// </summary>
        private readonly List<IApiErrorHandler> _errorHandlers = new List<IApiErrorHandler>();

        public ApiInvoker(ISessionStore sessionStore, IConnectivityManager connectivityManager)
        {
            _sessionStore = sessionStore;
            _connectivityManager = connectivityManager;
        }

        public async Task<T> InvokeAsync<T>(IApiCall<T> apiCall)
        {
            // The cast runs outside the try, so an IApiCall that is not an ApiCall<T> throws
            // InvalidCastException to the caller instead of becoming an ApiError.
            var call = (ApiCall<T>)apiCall;
            var session = _sessionStore.AuthSession;
            ApiError error;
            try
            {
                // Throwing here sends a missing network through the same catch and ApiError.From
                // path that a failed request takes.
                if (!_connectivityManager.IsNetworkAvailable())
                    throw new System.Net.Http.HttpRequestException("Network not available");
                ApiSettings.AuthToken.Value = session?.AuthToken;
                var result = await call.Body();
                // This runs inside the try, so an exception from the success callback is reported
                // as a failure and the method returns default.
                await call.SuccessAsync(result);
                return result;
            }
            catch (Exception exception)
            {
                error = ApiError.From(exception);
            }

            if (error.ErrorCode == ApiErrorCode.NetworkError && call.SucceedsOffline)
            {
                // This runs outside the try, so an exception from this callback reaches the
                // caller; the handlers and the failure callback are skipped.
                await call.SuccessAsync(default);
                return default;
            }
            // The session is not cleared when the store now holds a different session than the one
            // read at the start, so a session set while the call ran is kept.
            if (error.ErrorCode == ApiErrorCode.Unauthorized && session != null && _sessionStore.AuthSession == session)
                _sessionStore.SetSession(null, null, null);

            // ToList copies the handlers first, so a handler can add or remove handlers while it
            // is being asked.
            if (!_errorHandlers.ToList().Any(h => h.OnApiCallFailure(call, error)))
                await call.FailureAsync(error);
            return default;
        }

        /// <summary>
        /// The same handler can be added twice, and Remove then takes out only its first entry.
        /// </summary>
        public void AddApiErrorHandler(IApiErrorHandler handler) => _errorHandlers.Add(handler);

        public void RemoveApiErrorHandler(IApiErrorHandler handler) => _errorHandlers.Remove(handler);
    }
}
