using DRAVEVIO.SmartSensor.Common.Network.Error;

namespace DRAVEVIO.SmartSensor.Common.Network.Contracts
{
    public interface IApiErrorHandler
    {
        /// <summary>
        /// True when the handler has dealt with the error, so the call's own OnFailure is skipped.
        /// </summary>
        bool OnApiCallFailure(ApiCall apiCall, ApiError apiError);
    }
}
