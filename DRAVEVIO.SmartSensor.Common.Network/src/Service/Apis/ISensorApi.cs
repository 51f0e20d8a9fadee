/*
 * Refit contract for sensor lookups and for posting sensor values, features and subscription
 * activations, all carrying the Authorization: Bearer header.
 */
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.Sensor;
using Refit;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    [Headers("Authorization: Bearer")]
    public interface ISensorApi
    {
        /// <summary>
        /// None of the three arguments appears in the route, so all travel as query parameters.
        /// </summary>
        [Get("/Sensor")]
        Task<SensorResponseDTO> GetSensorAsync(string sensorIdentifier, int sensorTypeId, string assetSerialNumber);

        [Post("/Sensor/AID")]
        Task PostSensorAIDAsync([Body] SensorValueRequestDTO request);

        [Post("/Sensor/PassKey")]
        Task PostSensorPassKeyAsync([Body] SensorValueRequestDTO request);

        /// <summary>
        /// Same path as the POST above but with PUT, so the verb alone tells the two calls apart.
        /// </summary>
        [Put("/Sensor/PassKey")]
        Task RestoreSensorPassKeyAsync([Body] SensorValueRequestDTO request);

        [Put("/Sensor/Firmware")]
        Task PutSensorFirmwareAsync([Body] SensorValueRequestDTO request);

        [Post("/Sensor/Feature")]
        Task PostSensorFeaturesAsync([Body] SensorFeatureRequestDTO request);

        [Post("/Sensor/Subscription")]
        Task<SensorActiveSubscriptionResponseDTO> ActivateSubscriptionAsync([Body] SensorValueRequestDTO request);
    }
}
