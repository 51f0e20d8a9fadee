/*
 * Declares a Refit client for three GET endpoints under /AssetType, each sending the
 * interface-level Authorization header and returning asset types, package-drop data or metadata.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.AssetType;
using Refit;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    [Headers("Authorization: Bearer")]
    public interface IAssetTypeApi
    {
        [Get("/AssetType")]
        Task<List<AssetTypeDTO>> GetAssetTypesAsync();

        /// <summary>
        /// Refit passes this token on to the HTTP request, so this is the only call in this
        /// interface that the caller can cancel.
        /// </summary>
        [Get("/AssetType/PackageDrop")]
        Task<PackageDropDTO> GetPackageDropAsync(CancellationToken cancellationToken);

        [Get("/AssetType/MetaData")]
        Task<MetadataDTO> GetAssetsMetadataAsync();
    }
}
