/*
 * Registers the AutoMapper maps that turn asset-type, package-drop, sensor, measurement,
 * configuration, bearing, firmware, country and metadata transfer objects into the app's data
 * models. Every entry maps one way, from transfer object to model, and none uses ReverseMap, so
 * nothing here converts models back into transfer objects. The profile holds only configuration
 * and keeps no state; nothing is converted until a mapper built from it is asked to map.
 */
using AutoMapper;
using DRAVEVIO.DataTransferObjects.AssetType;
using DRAVEVIO.DataTransferObjects.Measurement;
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.DataTransferObjects.Sensor;
using DRAVEVIO.DataTransferObjects.SensorType;
using DRAVEVIO.DataTransferObjects.Configurations;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Mapping.Converters;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    /// <summary>
    /// Internal, so only code in this assembly can add this profile to a mapper configuration.
    /// </summary>
    internal class AssetTypeApiProfile : Profile
    {
        public AssetTypeApiProfile()
        {
            // Entries with no options rely on AutoMapper's by-name member matching, so renaming a
            // property on either side changes what gets copied without any error here.
            CreateMap<AssetTypeDTO, DataModels.Responses.AssetType>();
            CreateMap<PackageDropDTO, PackageDrop>();
            CreateMap<PackageDropAssetTypeDTO, PackageDropAssetType>();
            CreateMap<PackageDropAssetPropertyDTO, PackageDropAssetProperty>();
            // A package-drop sensor type lands on the general SensorTypeResponse model rather than
            // on a package-drop-specific one.
            CreateMap<PackageDropSensorTypeDTO, SensorTypeResponse>();
            CreateMap<MeasurementTypeDTO, DataModels.Responses.MeasurementType>();
            CreateMap<PackageDropConfigurationProfileDTO, ConfigurationProfile>();
            CreateMap<SensorPropertyValueResponseDTO, SensorPropertyValueResponse>();
            CreateMap<AssetPropertySuggestedValueDTO, AssetPropertySuggestedValue>();
            CreateMap<AssetPropertyValueRequestDTO, AssetPropertyValueRequest>();
            CreateMap<MeasurementUnitGroupDTO, MeasurementUnitGroup>();
            CreateMap<AssetPropertyIdentifierValueDTO, AssetPropertyIdentifierValue>();
            CreateMap<IndustryTypeDTO, IndustryType>();
            CreateMap<ManufacturerDTO, Manufacturer>();
            CreateMap<BearingDTO, Bearing>();
            CreateMap<BearingManufacturerDetailsDTO, BearingManufacturerDetails>();
            CreateMap<ShaftHeightDTO, ShaftHeight>();
            CreateMap<DataTransferObjects.EventLog.EventLogSubTypeResponseDTO, EventLogSubTypeResponse>();
            CreateMap<ConfigurationValueDTO, ConfigurationValue>();
            CreateMap<DataTransferObjects.Plant.CountryDTO, DataModels.Responses.Country>();
            CreateMap<PackageDropFirmwareResponseDTO, PackageDropFirmwareResponse>();
            CreateMap<PackageDropFirmwareUpgradeResponseDTO, PackageDropFirmwareUpgradeResponse>();
            // Enum-to-enum map between two enums with the same simple name in different
            // namespaces; the qualified names pick each side.
            CreateMap<DataTransferObjects.Enumerations.AppConfigKey, SmartSensor.Common.DataModels.Enums.AppConfigKey>();
            CreateMap<MetadataDTO, AssetsMetadata>();
            CreateMap<AssetTypeMetadataDTO, AssetTypeMetadata>();
            CreateMap<SensorTypeMetadataDTO, SensorTypeMetadata>();
            CreateMap<MeasurementUnitGroupResponseDTO, MeasurementUnitGroupResponse>();
            CreateMap<AssetPropertyMetadataDTO, AssetPropertyMetadata>();
            // MeasurementTypeDTO already maps to MeasurementType above; this second map to a
            // different target hands the whole conversion to MeasurementTypeMetadataConverter, so
            // no by-name member matching applies for this pair.
            CreateMap<MeasurementTypeDTO, MeasurementTypeMetadata>()
                .ConvertUsing<MeasurementTypeMetadataConverter>();
            CreateMap<ConfigurationProfileDTO, ConfigurationProfileMetadata>();
            CreateMap<SensorPropertyResponseDTO, SensorPropertyMetadata>();
            CreateMap<SensorFeatureResponseDTO, SensorFeatureMetadata>();
        }
    }
}
