/*
 * Refit contract for device calls: app version checks, configuration read and upload,
 * registration, and gateway commissioning and listing, each carrying the Authorization: Bearer
 * header.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.Device;
using Refit;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    [Headers("Authorization: Bearer")]
    public interface IDeviceApi
    {
        /// <summary>
        /// Neither argument is in the route, so Refit sends both as query string parameters.
        /// </summary>
        [Get("/Device/AppVersion")]
        Task<ApplicationUpdateResponseDTO> GetLatestAppVersionAsync(string platform, string currentAppVersion);

        [Get("/Device/Configuration/{deviceuid}")]
        Task<DeviceConfigurationResponseDTO> GetConfigurationAsync(string deviceuid);

        [Post("/Device/Register")]
        Task RegisterDeviceAsync([Body] DeviceRegisterRequestDTO request);

        /// <summary>
        /// deviceuid fills the route, deviceType and deviceCategory go to the query string, and the
        /// property list is the body.
        /// </summary>
        [Put("/Device/Configuration/{deviceuid}")]
        Task UploadDeviceConfigurationPropertiesAsync(string deviceuid, int deviceType, int deviceCategory, [Body] List<DevicePropertyDTO> properties);

        [Post("/Device/Gateway")]
        Task CommissionGatewayAsync([Body] GatewayAddRequestDTO request);

        [Get("/Device/Gateway")]
        Task<List<DeviceResponseDTO>> GetAllGatewaysAsync(int organizationId);

        [Get("/Device/Gateway/Sensor")]
        Task<List<DeviceExtendedResponseDTO>> GetAllGatewaysWithSensorsAsync(int organizationId);
    }
}
