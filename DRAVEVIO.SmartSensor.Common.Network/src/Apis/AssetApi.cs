/*
 * Builds the asset API calls as static factories. Each body maps the app models to DTOs through
 * Map, awaits one Api endpoint and maps any response back; calls whose endpoint returns nothing
 * give true once it completes. AssetApiProfile declares the mappings these bodies rely on and
 * renames members whose names differ between model and DTO.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.DataTransferObjects.Sensor;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Service.Apis;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    public class AssetApi : BaseApi<IAssetApi>
    {
        /// <summary>
        /// A null organizationId is passed to the endpoint unchanged.
        /// </summary>
        public static IApiCall<List<AssetExtendedResponse>> GetAssets(int? organizationId) =>
            CreateApiCall(async () => Map<List<AssetExtendedResponse>>(await Api.GetAssetsAsync(organizationId)));

        /// <summary>
        /// Adds the asset, or for an unmonitored asset already on the cloud attaches the sensor to it.
        /// </summary>
        public static IApiCall<AssetExtendedResponse> CommissionAsset(AssetExtendedResponse asset, string plantUniqueId, bool isUnmonitored, bool resetSensor) =>
            CreateApiCall(async () =>
            {
                // This uses the renaming map in AssetApiProfile, which also drops any
                // configuration profile that has no ID.
                var request = Map<AssetAddRequestDTO>(asset);
                request.resetSensor = resetSensor;
                // The timestamp is set only when the sensor is reset; for example, resetSensor
                // false sends null, and resetSensor true sends the current UTC time.
                request.resetTimestamp = resetSensor ? System.DateTime.UtcNow : (System.DateTime?)null;
                // An unmonitored asset is sent to its existing AssetID; any other asset is added
                // as new.
                var response = isUnmonitored
                    ? await Api.CommissionUnmonitoredAssetAsync(asset.AssetID, request)
                    : await Api.AddAssetAsync(request);
                // The request carries no authentication id: the sensor's is posted on its own once the
                // asset is stored, so the new asset keeps its own until the cloud answers with it.
                var added = Map<AssetExtendedResponse>(response);
                added.AuthenticationID ??= asset.AuthenticationID;
                return added;
            });

        /// <summary>
        /// Only AssetID is read from the asset; the changes come from the mapped request.
        /// </summary>
        public static IApiCall<AssetExtendedResponse> EditAsset(AssetExtendedResponse asset, EditAssetRequest request) =>
            CreateApiCall(async () => Map<AssetExtendedResponse>(await Api.EditAssetAsync(asset.AssetID, Map<AssetEditRequestDTO>(request))));

        public static IApiCall<bool> DeleteAsset(DeleteAssetRequest request) =>
            CreateApiCall(async () =>
            {
                await Api.DeleteAssetAsync(request.AssetId, Map<AssetDeleteRequestDTO>(request));
                return true;
            });

        public static IApiCall<bool> DecommissionAsset(AssetSensorResponse asset) =>
            CreateApiCall(async () =>
            {
                // SensorType is cast to int, so the endpoint gets the enum's underlying number.
                await Api.DecommissionAssetAsync(asset.AssetID, asset.DeviceID, (int)asset.SensorType);
                return true;
            });

        public static IApiCall<bool> ChangeFavoriteState(AssetExtendedResponse asset, bool isFavorite) =>
            CreateApiCall(async () =>
            {
                // The flag alone picks add or remove, and the asset's current favorite state is
                // not checked.
                if (isFavorite)
                    await Api.AddAssetToFavoriteAsync(asset.AssetID);
                else
                    await Api.RemoveAssetFromFavoriteAsync(asset.AssetID);
                return true;
            });

        public static IApiCall<bool> TransferAssetToGroup(int assetId, AssetTransferToGroupRequest request) =>
            CreateApiCall(async () =>
            {
                await Api.TransferAssetToGroupAsync(assetId, Map<AssetToGroupRequestDTO>(request));
                return true;
            });

        public static IApiCall<bool> TakeResponsibility(int assetId) =>
            CreateApiCall(async () =>
            {
                await Api.TakeResponsibilityAsync(assetId);
                return true;
            });

        public static IApiCall<AssetExtendedResponse> ReplaceSensor(int assetId, SensorReplaceRequest request) =>
            CreateApiCall(async () => Map<AssetExtendedResponse>(await Api.ReplaceSensorAsync(assetId, Map<SensorReplaceRequestDTO>(request))));

        /// <summary>
        /// The version string is sent as given, and the response maps to FirmwareUpdateResponse.
        /// </summary>
        public static IApiCall<FirmwareUpdateResponse> UpdateAssetFirmwareVersion(AssetSensorResponse asset, string firmwareVersion) =>
            CreateApiCall(async () => Map<FirmwareUpdateResponse>(await Api.UpdateFirmwareVersionAsync(asset.AssetID, firmwareVersion)));

        public static IApiCall<BearingDataResponse> GetBearingData(string bearingPartNumber) =>
            CreateApiCall(async () => Map<BearingDataResponse>(await Api.GetBearingDataAsync(bearingPartNumber)));

        public static IApiCall<List<SparePartResponse>> GetAssetSparePartsInfo(string serialNumber) =>
            CreateApiCall(async () => Map<List<SparePartResponse>>(await Api.GetAssetSparePartsInfoAsync(serialNumber)));

        public static IApiCall<AssetLabelResponse> AddLabel(int assetId, AssetLabelAddRequest request) =>
            CreateApiCall(async () => Map<AssetLabelResponse>(await Api.AddLabelAsync(assetId, Map<AssetLabelAddRequestDTO>(request))));

        public static IApiCall<AssetPictureResponse> AddPicture(int assetId, AssetPictureRequest request) =>
            CreateApiCall(async () => Map<AssetPictureResponse>(await Api.AddPictureAsync(assetId, Map<AssetPictureRequestDTO>(request))));

        public static IApiCall<bool> DeletePicture(int assetId, string uniqueId, AssetPictureType type) =>
            CreateApiCall(async () =>
            {
                // The cast converts by underlying value, so the app and DTO AssetPictureType enums
                // must keep the same numbers for each member.
                await Api.DeletePictureAsync(assetId, uniqueId, (DataTransferObjects.Enumerations.AssetPictureType)type);
                return true;
            });

        public static IApiCall<List<KeyValueResponse>> GetAssetProductInfo(string serialNumber) =>
            CreateApiCall(async () => Map<List<KeyValueResponse>>(await Api.GetAssetProductInfoAsync(serialNumber)));

        /// <summary>
        /// Supplies the mappings that Map uses in these calls.
        /// </summary>
        protected override Profile ProvideMapProfile() => new AssetApiProfile();
    }

    /// <summary>
    /// Any member without a ForMember rule is paired by name.
    /// </summary>
    internal class AssetApiProfile : Profile
    {
        public AssetApiProfile()
        {
            // The asset-to-DTO names differ, so each one is mapped by hand: AssetType to
            // assetTypeID, SensorType to sensorTypeID, DeviceID to sensorIdentifier, IsFavorite to
            // isFavourite; profiles with IDs 3, null and 7 map to [3, 7].
            CreateMap<AssetExtendedResponse, AssetAddRequestDTO>()
                .ForMember(d => d.assetTypeID, o => o.MapFrom(s => s.AssetType))
                .ForMember(d => d.sensorTypeID, o => o.MapFrom(s => s.SensorType))
                .ForMember(d => d.sensorIdentifier, o => o.MapFrom(s => s.DeviceID))
                .ForMember(d => d.isFavourite, o => o.MapFrom(s => s.IsFavorite))
                .ForMember(d => d.configurationProfileIDs, o => o.MapFrom(s => s.ConfigurationProfiles.Where(p => p.ConfigurationProfileId.HasValue).Select(p => p.ConfigurationProfileId.Value)));
            CreateMap<AssetPropertyResponse, AssetPropertyValueRequestDTO>();
            CreateMap<EditAssetRequest, AssetEditRequestDTO>();
            CreateMap<DeleteAssetRequest, AssetDeleteRequestDTO>();
            CreateMap<AssetTransferToGroupRequest, AssetToGroupRequestDTO>();
            CreateMap<SensorReplaceRequest, SensorReplaceRequestDTO>();
            // From here on, entries map cloud responses back to app models, except the label and
            // picture requests, which map app models to DTOs.
            CreateMap<BearingDataResponseDTO, BearingDataResponse>();
            CreateMap<SparePartItemDTO, SparePartResponse>();
            CreateMap<AssetLabelAddRequest, AssetLabelAddRequestDTO>();
            CreateMap<AssetLabelResponseDTO, AssetLabelResponse>();
            CreateMap<AssetPictureRequest, AssetPictureRequestDTO>();
            CreateMap<KeyValueResponseDTO, KeyValueResponse>();
        }
    }
}
