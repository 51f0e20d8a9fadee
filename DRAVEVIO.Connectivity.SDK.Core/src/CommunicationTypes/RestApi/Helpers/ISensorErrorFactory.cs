using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi.Models;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;

namespace DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi.Helpers
{
    /// <summary>
    /// Turns an HTTP error of a device into the family's sensor error.
    /// </summary>
    public interface ISensorErrorFactory
    {
        SensorErrorException BuildSensorErrorException(RestErrorException restError);
    }
}
