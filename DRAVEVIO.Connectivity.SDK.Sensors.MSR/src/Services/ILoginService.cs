/*
 * Declares the single MSR login endpoint, a POST with no body whose response carries the token.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses;
using Refit;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Services
{
    internal interface ILoginService
    {
        [Post("/api/login")]
        Task<MSRLoginResponse> LoginAsync();
    }
}
