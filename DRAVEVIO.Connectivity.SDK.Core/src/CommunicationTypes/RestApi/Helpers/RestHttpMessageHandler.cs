using System.Net.Http;

namespace DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi.Helpers
{
    /// <summary>
    /// The HTTP handler of a device family; subclasses add headers in SendAsync. One instance is
    /// shared by every client built over it.
    /// </summary>
    public class RestHttpMessageHandler : HttpClientHandler
    {
    }
}
