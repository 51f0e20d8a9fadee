/*
 * Declares the REST endpoints for assets, nameplates and profile connections on the MSR device.
 * Refit builds the implementation from these attributes: path segments in braces are filled from
 * the matching parameters, and [Body] values are serialized as the request body.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses;
using Refit;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Services
{
    internal interface IAssetService
    {
        [Post("/api/assets")]
        Task<MSRAssetResponse> AddAssetAsync([Body] MSRAssetRequest request);

        [Delete("/api/assets/{assetId}")]
        Task DeleteAssetAsync(int assetId);

        /// <summary>
        /// Each nameplate read returns the same model type that its write sends.
        /// </summary>
        [Get("/api/assets/{assetId}/nameplate")]
        Task<MSRNameplateGenericRequest> ReadNameplateGenericAsync(int assetId);

        [Put("/api/assets/nameplate")]
        Task WriteNameplateGenericAsync([Body] MSRNameplateGenericRequest request);

        [Get("/api/nameplate")]
        Task<MSRNameplateMotorRequest> ReadNameplateAsync();

        [Put("/api/nameplate")]
        Task WriteNameplateAsync([Body] MSRNameplateMotorRequest request);

        [Post("/api/profiles/connection")]
        Task<MSRProfileConnectionInfoResponse> GetProfileConnectionInfoAsync([Body] List<int> profileIds);
    }
}
