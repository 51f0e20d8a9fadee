/*
 * Wraps the device service endpoints as static factories: checking for a newer app version,
 * reading and uploading device configuration, registering a device, commissioning a gateway and
 * listing an organization's gateways with or without their sensors. Each method maps its inputs to
 * transfer objects where needed, awaits the matching call on Api inside a lambda handed to
 * CreateApiCall, and maps the reply back to a data model. Calls that send data but read no reply
 * end with true. DeviceApiProfile holds the maps these conversions need, in both directions where
 * data flows both ways.
 */
using AutoMapper;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Mocks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using System.Collections.Generic;
using Device = DRAVEVIO.DataTransferObjects.Device;
using DRAVEVIO.DataTransferObjects.Device;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using System;
using DRAVEVIO.SmartSensor.Common.Network.Service.Apis;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    public class DeviceApi : BaseApi<IDeviceApi>
    {
        /// <summary>
        /// Both strings go to the service unchanged; no check on platform or version format is made
        /// here.
        /// </summary>
        public static IApiCall<ApplicationUpdateResponse> GetLatestAppVersion(string platform, string currentAppVersion)
        {
            return CreateApiCall(async () =>
            {
                var responseDto = await Api.GetLatestAppVersionAsync(platform, currentAppVersion);
                return Map<ApplicationUpdateResponse>(responseDto);
            });
        }

        public static IApiCall<DeviceConfigurationResponse> GetConfiguration(string deviceuid)
        {
            return CreateApiCall(async () =>
            {
                var responseDto = await Api.GetConfigurationAsync(deviceuid);
                return Map<DeviceConfigurationResponse>(responseDto);
            });
        }

        /// <summary>
        /// The true result only says the awaited call finished without throwing; nothing from the
        /// service reply is read.
        /// </summary>
        public static IApiCall<bool> RegisterDevice(DeviceRegisterRequest request)
        {
            return CreateApiCall(async () =>
            {
                var requestDto = Map<DeviceRegisterRequestDTO>(request);
                await Api.RegisterDeviceAsync(requestDto);
                return true;
            });
        }

        /// <summary>
        /// The property list is converted element by element through the
        /// DeviceConfigurationProperty to DevicePropertyDTO map, while the uid, type and category
        /// are passed on as given.
        /// </summary>
        public static IApiCall<bool> UploadDeviceConfigurationProperties(string deviceuid, int deviceType, int deviceCategory, List<DataModels.Responses.DeviceConfigurationProperty> configurationProperties)
        {
            return CreateApiCall(async () =>
            {
                var requestDto = Map<List<DevicePropertyDTO>>(configurationProperties);
                await Api.UploadDeviceConfigurationPropertiesAsync(deviceuid, deviceType, deviceCategory, requestDto);
                return true;
            });
        }

        /// <summary>
        /// Like RegisterDevice, returns true once the awaited call completes, without reading any
        /// reply.
        /// </summary>
        public static IApiCall<bool> CommissionGateway(GatewayAddRequest addRequest)
        {
            return CreateApiCall(async () =>
            {
                var requestDto = Map<GatewayAddRequestDTO>(addRequest);
                await Api.CommissionGatewayAsync(requestDto);
                return true;
            });
        }
        
        /// <summary>
        /// The explicit type argument on CreateApiCall fixes the call's result type to the mapped
        /// list model.
        /// </summary>
        public static IApiCall<List<UserDeviceResponse>> GetAllGateways(int organizationId)
        {
            return CreateApiCall<List<UserDeviceResponse>>(async () =>
            {
                var responseDto = await Api.GetAllGatewaysAsync(organizationId);
                return Map<List<UserDeviceResponse>>(responseDto);
            });
        }

        public static IApiCall<List<DeviceExtendedResponse>> GetAllGatewaysWithSensors(int organizationId)
        {
            return CreateApiCall<List<DeviceExtendedResponse>>(async () =>
            {
                var responseDto = await Api.GetAllGatewaysWithSensorsAsync(organizationId);
                return Map<List<DeviceExtendedResponse>>(responseDto);
            });
        }

        /// <summary>
        /// Hands the base class the profile holding this API's maps.
        /// </summary>
        protected override Profile ProvideMapProfile()
        {
            return new DeviceApiProfile();
        }
    }

    internal class DeviceApiProfile : Profile
    {
        public DeviceApiProfile()
        {
            CreateMap<DataTransferObjects.Device.ApplicationUpdateResponseDTO, ApplicationUpdateResponse>();
            CreateMap<DataTransferObjects.Device.DeviceConfigurationResponseDTO, DeviceConfigurationResponse>();
            // Both directions are registered: model to DTO serves the property upload above, and
            // DTO to model lets transfer objects of this type become data models.
            CreateMap<Device.DevicePropertyDTO, DataModels.Responses.DeviceConfigurationProperty>();
            CreateMap<DataModels.Responses.DeviceConfigurationProperty, Device.DevicePropertyDTO>();
            CreateMap<DataTransferObjects.Device.LoggingConfigurationDTO, DataModels.Responses.LoggingConfigurationResponse>();
            CreateMap<DeviceRegisterRequest, DeviceRegisterRequestDTO>();
            // The log level enum maps onto a differently named model enum, LogLevelType.
            CreateMap<DataTransferObjects.Enumerations.LogLevel, DataModels.Enums.LogLevelType>();
            // ReverseMap adds the model-to-transfer-object direction, so DeviceType converts
            // either way.
            CreateMap<DataTransferObjects.Enumerations.DeviceType, DataModels.Enums.DeviceType>().ReverseMap();
            CreateMap<GatewayAddRequest, GatewayAddRequestDTO>();
            // GetAllGateways maps a list into List<UserDeviceResponse>; AutoMapper converts each
            // element through this map, so the list mapping depends on it.
            CreateMap<DeviceResponseDTO, UserDeviceResponse>();
            CreateMap<DeviceExtendedResponseDTO, DeviceExtendedResponse>();
            CreateMap<DeviceSensorResponseDTO, DeviceSensorResponse>();
            CreateMap<DataTransferObjects.Enumerations.DeviceStatus, DataModels.Enums.DeviceStatus>();
        }
    }
}
