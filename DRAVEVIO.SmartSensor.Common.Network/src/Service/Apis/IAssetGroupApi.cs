using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.Asset;
using Refit;


namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    /// <summary>
    /// AssetGroup API interface according to Refit
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IAssetGroupApi
    {
        /// <summary>
        /// Gets the Group names
        /// </summary>
        /// <param name="organizationId"></param>
        /// <returns></returns>
        [Get("/AssetGroup")]
        Task<List<AssetGroupWithCountResponseDTO>> GetAssetGroupAsync(int organizationId);
    }
}
