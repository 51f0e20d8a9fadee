/*
 * Declares the MSR device's REST endpoints for device info, firmware update, platform environment
 * and network settings; Refit generates the client from the attributes.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses;
using Refit;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Services
{
    internal interface IDeviceService
    {
        [Get("/api/device")]
        Task<MSRDeviceInfoResponse> GetDeviceInfoAsync();

        /// <summary>
        /// The firmware update post sends no body and returns the response as a string.
        /// </summary>
        [Post("/api/device/firmware")]
        Task<string> UpdateFirmwareAsync();

        [Put("/api/device/platform")]
        Task SetPlatformEnvironmentAsync([Body] MSRPlatformEnvironmentRequest request);

        [Put("/api/device/network")]
        Task SetNetworkConfigurationAsync([Body] MSRNetworkConfigurationRequest request);
    }
}
