/*
 * Refit contract that posts time-based raw data as the request body, with the Authorization:
 * Bearer header.
 */
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.TimeBasedAnalytics;
using Refit;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    [Headers("Authorization: Bearer")]
    public interface ITimeBasedAnalyticsApi
    {
        [Post("/TimeBasedAnalytics/RawData")]
        Task PostRawDataAsync([Body] TimeBasedKPIRequestDTO request);
    }
}
