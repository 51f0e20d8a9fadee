/*
 * Carries a device's HTTP error answer as an exception; a 404 gives the message "HTTP 404
 * NotFound", and the status and body stay readable for ISensorErrorFactory.
 */
using System;
using System.Net;

namespace DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi.Models
{
    /// <summary>
    /// An HTTP error answer of a device's REST API.
    /// </summary>
    public class RestErrorException : Exception
    {
        /// <summary>
        /// The inner exception, when given, is the failure the answer was taken from.
        /// </summary>
        public RestErrorException(HttpStatusCode statusCode, string content, Exception innerException = null)
            : base($"HTTP {(int)statusCode} {statusCode}", innerException)
        {
            StatusCode = statusCode;
            Content = content;
        }

        public HttpStatusCode StatusCode { get; }

        public string Content { get; }
    }
}
