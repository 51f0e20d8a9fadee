/*
 * Registers the AutoMapper maps that several API groups use alike. Most maps pair members by name.
 * A few enums are converted by hand, some fields are renamed or filled after mapping, and a few
 * maps run the other way, from app models to DTOs for outgoing requests. Each group's own profile
 * holds only the maps that differ.
 */
using AutoMapper;
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.DataTransferObjects.AssetType;
using DRAVEVIO.DataTransferObjects.EventLog;
using DRAVEVIO.DataTransferObjects.Firmware;
using DRAVEVIO.DataTransferObjects.Measurement;
using DRAVEVIO.DataTransferObjects.Notification;
using DRAVEVIO.DataTransferObjects.Plant;
using DRAVEVIO.DataTransferObjects.Sensor;
using DRAVEVIO.DataTransferObjects.User;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DtoSensorType = DRAVEVIO.DataTransferObjects.Enumerations.SensorType;
using SensorType = DRAVEVIO.SmartSensor.Common.DataModels.Enums.SensorType;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis.Base
{
    /// <summary>
    /// Maps that the answers of several API groups share. Enums pair by name, else by value; the
    /// sensor types differ in every name and in the handheld's value, so they pair explicitly.
    /// </summary>
    internal class CommonProfile : Profile
    {
        public CommonProfile()
        {
            // HandHeld is the one value paired by name. Every other DTO sensor type keeps its
            // number, so DTO value n becomes model value n. A new DTO value with no model number
            // yields an undefined model enum value rather than an error.
            CreateMap<DtoSensorType, SensorType>().ConvertUsing(s => s == DtoSensorType.HandHeld ? SensorType.HandHeld : (SensorType)(int)s);
            // Mirror of the line above. Only HandHeld changes value on the way back; all others
            // send the model number unchanged.
            CreateMap<SensorType, DtoSensorType>().ConvertUsing(s => s == SensorType.HandHeld ? DtoSensorType.HandHeld : (DtoSensorType)(int)s);
            // A whole sensor-type DTO reduces to its id. The id then goes through whatever map the
            // mapper holds for that id's type, so the HandHeld rule applies if the id is the DTO
            // enum.
            CreateMap<DRAVEVIO.DataTransferObjects.SensorType.SensorTypeDTO, SensorType>().ConvertUsing((s, d, c) => c.Mapper.Map<SensorType>(s.sensorTypeID));
            // A missing health status becomes the enum's default instead of throwing. Otherwise
            // the numeric healthCode is cast straight to the model enum, unchecked.
            CreateMap<HealthStatusDTO, DataModels.Enums.AssetHealthStatus>().ConvertUsing(s => s == null ? default : (DataModels.Enums.AssetHealthStatus)s.healthCode);

            // DeviceID is flattened from the nested sensor's identifier. AfterMap runs once every
            // member is filled, so it can read the mapped SensorType and Sensor. A null Sensor
            // passes null properties to GetAuthenticationId.
            CreateMap<AssetExtendedResponseDTO, AssetExtendedResponse>()
                .ForMember(d => d.DeviceID, o => o.MapFrom(s => s.sensor.sensorIdentifier))
                .AfterMap((s, d) => d.AuthenticationID = Utils.SensorPropertyUtils.GetAuthenticationId(d.SensorType, d.Sensor?.Properties));
            CreateMap<SensorDetailsResponseDTO, SensorDetailsResponse>();
            CreateMap<SensorFeatureValueResponseDTO, SensorFeatureValueRequest>();
            CreateMap<AssetPropertyValueResponseDTO, AssetPropertyResponse>();
            CreateMap<AssetPropertyValueRequest, AssetPropertyValueRequestDTO>();
            CreateMap<AssetMeasurementResponseDTO, AssetMeasurementResponse>();
            CreateMap<FirmwareUpdateResponseDTO, FirmwareUpdateResponse>();
            CreateMap<PackageDropConfigurationProfileDTO, ConfigurationProfile>();
            // The id member is mapped explicitly rather than left to name matching.
            CreateMap<DRAVEVIO.DataTransferObjects.SensorType.PackageDropSensorTypeDTO, SensorTypeResponse>()
                .ForMember(d => d.SensorTypeId, o => o.MapFrom(s => s.sensorTypeID));
            CreateMap<SensorPropertyValueResponseDTO, SensorPropertyValueResponse>();
            CreateMap<SensorActiveSubscriptionResponseDTO, SensorSubscriptionDetailsResponse>();
            CreateMap<MeasurementTypeDTO, MeasurementType>();
            CreateMap<MeasurementUnitGroupDTO, MeasurementUnitGroup>();
            CreateMap<MeasurementUnitResponseDTO, MeasurementUnitResponse>();
            // Measurement trend data and fields map from models to DTOs, the direction used when
            // measurement data is sent.
            CreateMap<MeasurementTrendData, MeasurementTrendDataDTO>();
            CreateMap<MeasurementDataField, MeasurementDataFieldDTO>();
            CreateMap<PlantResponseDTO, PlantResponse>();
            // The destination property is spelled IsPrivateOrgarnization, so name matching cannot
            // find it and the source member is named here.
            CreateMap<UserOrganizationResponseDTO, UserOrganizationResponse>()
                .ForMember(d => d.IsPrivateOrgarnization, o => o.MapFrom(s => s.isPrivateOrganization));
            CreateMap<EventLogCommentResponseDTO, EventLogCommentResponse>();
            // A type without profiles keeps its null list: the measurements template takes it for any asset.
            CreateMap<FirmwareMeasurementTypeResponseDTO, FirmwareMeasurementTypeResponse>()
                .ForMember(d => d.ConfigurationProfiles, o => o.AllowNull());
            CreateMap<FirmwareSensorFeatureResponseDTO, FirmwareSensorFeatureResponse>();
            CreateMap<FirmwarePropertyValueResponseDTO, FirmwarePropertyResponse>();
            CreateMap<UserMeasurementUnitResponseDTO, UserMeasurementUnitResponse>();
            CreateMap<UserLanguageResponseDTO, UserLanguageResponse>();
            CreateMap<UserLandingPageResponseDTO, UserLandingPageResponse>();
            CreateMap<BroadcastMessageResponseDTO, BroadcastMessageResponse>();
            CreateMap<UserMeasurementUnitRequest, UserMeasurementUnitRequestDTO>();
            CreateMap<UserLandingPageRequest, UserLandingPageRequestDTO>();
            CreateMap<AssetPictureResponseDTO, AssetPictureResponse>();
            CreateMap<ConditionIndexDTO, ConditionIndex>();
            CreateMap<ConditionIndexStatusResponseDTO, ConditionIndexStatusResponse>();
            CreateMap<AssetPicturePathDTO, AssetPicturePath>();
            CreateMap<DRAVEVIO.DataTransferObjects.SensorType.ConfigurationProfileDTO, ConfigurationProfile>();
            CreateMap<HardwareRevisionResponseDTO, HardwareRevisionResponse>();
            // Kept alongside the enum map above: AutoMapper picks between them by the destination
            // type asked for.
            CreateMap<HealthStatusDTO, HealthStatus>();
            CreateMap<DRAVEVIO.DataTransferObjects.Subscription.SubscriptionDTO, SubscriptionLevel>();
            CreateMap<AppLogFileContent, DRAVEVIO.DataTransferObjects.AppLog.AppLogFileContentDTO>();
        }
    }
}
