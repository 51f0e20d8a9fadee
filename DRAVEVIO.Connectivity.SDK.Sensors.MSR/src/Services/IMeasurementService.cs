/*
 * Declares the MSR measurement endpoints: a POST with no body that triggers a measurement, and a
 * GET for the measurement interval.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses;
using Refit;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Services
{
    internal interface IMeasurementService
    {
        [Post("/api/measurement")]
        Task TriggerMeasurementAsync();

        [Get("/api/measurement/interval")]
        Task<MSRMeasurementIntervalResponse> GetMeasurementIntervalAsync();
    }
}
