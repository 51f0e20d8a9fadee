using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.Sensor;
using DRAVEVIO.SmartSensor.Common.Network.Service.Apis.Helpers;
using Refit;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    /// <summary>
    /// Asset API interface according to Refit
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IAssetApi
    {
        /// <summary>
        /// Gets the Assets
        /// </summary>
        /// <param name="organizationId">Set [Null] to list assets only in user default organization. Set [all organizations = 0] to list all organizations</param>
        /// <returns></returns>
        [Get("/Asset")]
        Task<List<AssetExtendedResponseDTO>> GetAssetsAsync(int? organizationId);

        /// <summary>
        /// Gets the list of simple Assets. This call is not tracks analytical data
        /// </summary>
        /// <param name="organizationId">Set [Null] to list assets only in user default organization. Set [all organizations = 0] to list all organizations</param>
        /// <returns></returns>
        [Get("/Asset/List")]
        Task<List<AssetResponseDTO>> GetAssetsListAsync(int? organizationId);

        /// <summary>
        /// Gets the list of Assets with Health values. 
        /// </summary>
        /// <param name="organizationId">Set [Null] to list assets only in user default organization. Set [all organizations = 0] to list all organizations</param>
        /// <returns></returns>
        [Get("/Asset/Health")]
        [Headers("FeatureCode: APP_ListPlantsOnMap")]
        Task<List<AssetWithHealthResponseDTO>> GetAssetsWithHealthAsync(int? organizationId);

        /// <summary>
        /// Add an Asset
        /// </summary>
        /// <param name="addAssetRequest"></param>
        /// <returns></returns>
        [Post("/Asset")]
        Task<AssetExtendedResponseDTO> AddAssetAsync(AssetAddRequestDTO addAssetRequest);


        /// <summary>
        ///  Gets the Assets Name and id
        /// </summary>
        /// <param name="organizationId">Set [Null] to list assets only in user default organization. Set [all organizations = 0] to list all organizations</param>
        /// <returns></returns>
        [Get("/Asset/Name")]
        Task<List<AssetSimpleResponseDTO>> GetRegisteredAssetsAsync(int organizationId);


        /// <summary>
        ///  Adds the picture to the asset
        /// </summary>
        /// <param name="assetId"></param>
        /// <param name="picture"></param>
        /// <returns></returns>
        [DoNotLogContent]
        [Put("/Asset/Picture/{assetId}")]
        Task<AssetPictureResponseDTO> AddPictureAsync(int assetId, [Body]AssetPictureRequestDTO picture);


        /// <summary>
        /// Deletes the picture from asset
        /// </summary>
        /// <param name="assetId"></param>
        /// <param name="uniqueID"></param>
        /// <returns></returns>
        [Delete("/Asset/Picture/{assetId}")]
        Task DeletePictureAsync(int assetId,string uniqueID, AssetPictureType type);


        /// <summary>
        ///  Edits the Asset
        /// </summary>
        /// <param name="assetID"></param>
        /// <param name="editAssetRequest"></param>
        /// <returns></returns>
        [Put("/Asset/{id}")]
        Task<AssetExtendedResponseDTO> EditAssetAsync([AliasAs("id")]int assetID, AssetEditRequestDTO editAssetRequest);

        /// <summary>
        ///  Commission Unmonitored asset
        /// </summary>
        /// <param name="assetID"></param>
        /// <param name="commissionUnmonitoredAssetRequest"></param>
        /// <returns></returns>
        [Put("/Asset/Sensor/{id}")]
        Task<AssetExtendedResponseDTO> CommissionUnmonitoredAssetAsync([AliasAs("id")]int assetID, AssetAddRequestDTO commissionUnmonitoredAssetRequest);

        /// <summary>
        ///  Sets asset as favorite
        /// </summary>
        /// <param name="assetID"></param>
        /// <returns></returns>
        [Put("/Asset/Favorite/{id}")]
        [Headers("FeatureCode: APP_AssetFavorite")]
        Task AddAssetToFavoriteAsync([AliasAs("id")]int assetID);

        /// <summary>
        ///  Removes asset as favorite
        /// </summary>
        /// <param name="assetID"></param>
        /// <returns></returns>
        [Delete("/Asset/Favorite/{id}")]
        [Headers("FeatureCode: APP_AssetFavorite")]
        Task RemoveAssetFromFavoriteAsync([AliasAs("id")]int assetID);



        /// <summary>
        ///  Delete the Asset
        /// </summary>
        /// <param name="assetID"></param>
        /// <param name="assetDeleteRequestDTO"></param>
        /// <returns></returns>
        [Delete("/Asset/{id}")]
        Task DeleteAssetAsync([AliasAs("id")]int assetID, [Body]AssetDeleteRequestDTO assetDeleteRequestDTO);


        /// <summary>
        ///  Transfers an asset to selected group
        /// </summary>
        /// <param name="assetId"></param>
        /// <param name="assetToUserRequestDTO"></param>
        /// <returns></returns>
        [Put("/Asset/Group/{id}")]
        [Headers("FeatureCode: APP_TransferAssetToGroup")]
        Task TransferAssetToGroupAsync([AliasAs("id")]int assetId, [Body]AssetToGroupRequestDTO assetToUserRequestDTO);

        /// <summary>
        ///  Add a Label to the Asset
        /// </summary>
        /// <param name="assetId"></param>
        /// <param name="addLabelRequestDTO"></param>
        /// <returns></returns>
        [Put("/Asset/Label/{id}")]
        [Headers("FeatureCode: APP_AssetLabel")]
        Task<AssetLabelResponseDTO> AddLabelAsync([AliasAs("id")]int assetId, [Body]AssetLabelAddRequestDTO addLabelRequestDTO);

        /// <summary>
        /// Gets the details of asset.
        /// </summary>
        /// <param name="assetId">Asset ID</param>
        /// <returns>Returns the details of the asset with extended fields</returns>
        [Get("/Asset/{id}")]
        [Headers("FeatureCode: APP_ViewAssetDetails")]
        Task<AssetExtendedResponseDTO> GetAssetAsync([AliasAs("id")]int assetId);


        /// <summary>
        ///  Assign a new sensor to the asset
        /// </summary>
        /// <param name="assetId"></param>
        /// <param name="sensorReplaceRequestDTO"></param>
        /// <returns></returns>
        [Post("/Asset/ReplaceSensor/{id}")]
        Task<AssetExtendedResponseDTO> ReplaceSensorAsync([AliasAs("id")]int assetId, [Body]SensorReplaceRequestDTO sensorReplaceRequestDTO);


        /// <summary>
        /// Gets the Product information for the asset
        /// </summary>
        /// <param name="serialNumber">Serial number of asset</param>
        /// <returns></returns>
        [Get("/Asset/ProductInfo/")]
        Task<List<KeyValueResponseDTO>> GetAssetProductInfoAsync(string serialNumber);


        /// <summary>
        /// Gets the Spare Part information for the asset
        /// </summary>
        /// <param name="serialNumber">Serial number of asset</param>
        /// <returns></returns>
        [Get("/Asset/SparePart/")]
        Task<List<SparePartItemDTO>> GetAssetSparePartsInfoAsync(string serialNumber);

        /// <summary>
        /// Take responsibility of the asset
        /// </summary>
        /// <param name="assetID">AssetID</param>
        /// <returns></returns>
        [Put("/Asset/Responsible/{id}")]
        Task TakeResponsibilityAsync([AliasAs("id")]int assetID);

        /// <summary>
        /// Gets the Bearing information for the asset
        /// </summary>
        /// <param name="bearingPartNumber">Bearing Part Number</param>
        /// <returns></returns>
        [Get("/Asset/BearingData")]
        Task<BearingDataResponseDTO> GetBearingDataAsync(string bearingPartNumber);

        /// <summary>
        /// Changes the IoT Firmware used by sensor assigned to asset (Asset must be commissioned for it return a valid response)
        /// </summary>
        /// <param name="assetID"></param>
        /// <param name="firmwareVersion"></param>
        /// <returns></returns>
        [Put("/Asset/Firmware/{id}")]
        Task<FirmwareUpdateResponseDTO> UpdateFirmwareVersionAsync([AliasAs("id")]int assetID, string firmwareVersion);

        /// <summary>
        ///  Gets the sensor information for the provided identifier
        /// </summary>
        /// <param name="sensorId"></param>
        /// <returns></returns>
        [Get("/Asset/Sensor")]
        [Headers("FeatureCode: APP_ViewAssetDetails")]
        Task<AssetSensorResponseDTO> GetAssetAsync([AliasAs("identifier")]string sensorId);


        /// <summary>
        /// Gets the list of asset which contains the provided sensor identifier list
        /// </summary>
        /// <param name="sensorTypeId"></param>
        /// <param name="sensorIdentifiers"></param>
        /// <returns></returns>
        [Post("/Asset/Sensor/List")]
        Task<List<AssetSensorResponseDTO>> GetAssetsAsync(int? sensorTypeId, [Body]List<string> sensorIdentifiers);

        /// <summary>
        /// Decommission sensor from asset.
        /// </summary>
        /// <param name="assetID"></param>
        /// <param name="sensorIdentifier"></param>
        /// <param name="sensorTypeId"></param>
        /// <returns></returns>
        [Delete("/Asset/Sensor/{id}")]
        Task DecommissionAssetAsync([AliasAs("id")]int assetID, string sensorIdentifier, int sensorTypeId);
    }
}
