/*
 * Turns a failed request's exception into an error code and a message. Known exception kinds get
 * fixed codes. Refit's HTTP errors read the server body when it is JSON.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Refit;

namespace DRAVEVIO.SmartSensor.Common.Network.Error
{
    public class ApiError
    {
        public ApiError(ApiErrorCode errorCode, string message)
        {
            ErrorCode = errorCode;
            Message = message;
        }

        public ApiErrorCode ErrorCode { get; }

        public string Message { get; }

        public override string ToString() => Message;

        /// <summary>
        /// An HTTP error takes the server's errorCode and message from the body ({"errorCode", "message"}), else its status.
        /// </summary>
        internal static ApiError From(Exception exception)
        {
            // Case order matters: TaskCanceledException is an OperationCanceledException, so the
            // timeout case must come before the cancel case.
            switch (exception)
            {
                case ApiException apiException:
                    JObject body = null;
                    // A body that is empty, not JSON or not a JSON object throws here; the error
                    // is swallowed and body stays null.
                    try { body = JObject.Parse(apiException.Content ?? string.Empty); } catch (Exception) { }
                    // The name is matched case-insensitively, so "canceled" gives Canceled. A
                    // missing or unknown errorCode falls back to the HTTP status number, which may
                    // have no named member; for example 500 becomes (ApiErrorCode)500.
                    var code = Enum.TryParse<ApiErrorCode>((string)body?["errorCode"], true, out var serverCode)
                        ? serverCode
                        : (ApiErrorCode)(int)apiException.StatusCode;
                    return new ApiError(code, (string)body?["message"] ?? apiException.Message);
                // HttpClient reports a timeout as a canceled task whose inner exception is a
                // TimeoutException; this tells a timeout apart from a cancellation.
                case TaskCanceledException _ when exception.InnerException is TimeoutException:
                    return new ApiError(ApiErrorCode.RequestTimeout, exception.Message);
                case OperationCanceledException _:
                    return new ApiError(ApiErrorCode.Canceled, exception.Message);
                case HttpRequestException _:
                    return new ApiError(ApiErrorCode.NetworkError, exception.Message);
                default:
                    return new ApiError(ApiErrorCode.Unknown, exception.Message);
            }
        }
    }
}
