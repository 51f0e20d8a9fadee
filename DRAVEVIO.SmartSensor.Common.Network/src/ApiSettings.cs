using System;
using System.Threading;
using System.Threading.Tasks;
using Refit;

namespace DRAVEVIO.SmartSensor.Common.Network
{
    /// <summary>
    /// Where and how the REST calls go; the start sets the base URL from the hosting location.
    /// </summary>
    public static class ApiSettings
    {
        /// <summary>
        /// When set, points every call at another server (e.g. the local cloud replacement) instead of the product's URL.
        /// </summary>
        public const string ApiUrlVariable = "DRAVEVIO_API_URL";

        public static string ApiUrl { get; private set; }

        public static void SetApiUrl(string productUrl) =>
            ApiUrl = Environment.GetEnvironmentVariable(ApiUrlVariable) ?? productUrl;

        /// <summary>
        /// The bearer token of the call that runs; IApiInvoker sets it from the session.
        /// </summary>
        internal static readonly AsyncLocal<string> AuthToken = new AsyncLocal<string>();

        internal static readonly RefitSettings RefitSettings = new RefitSettings(new NewtonsoftJsonContentSerializer())
        {
            AuthorizationHeaderValueGetter = (request, cancellationToken) => new ValueTask<string>(AuthToken.Value ?? string.Empty)
        };
    }
}
