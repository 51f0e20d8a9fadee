/*
 * Reads a sensor and sends sensor values, features and subscription activation. The four value
 * posts share Send, which builds a SensorValueRequestDTO of identifier, type id and value and
 * hands it to the service method passed in. Each call reports true once that method completes.
 * Features and subscriptions use mapped DTOs instead.
 */
using AutoMapper;
using DRAVEVIO.DataTransferObjects.Sensor;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Service.Apis;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    public class SensorApi : BaseApi<ISensorApi>
    {
        /// <summary>
        /// The sensor type is sent as the model enum's number by a plain cast, not through Map.
        /// </summary>
        public static IApiCall<SensorResponse> GetSensor(string sensorId, SensorType sensorType, string assetSerialNumber) =>
            CreateApiCall(async () => Map<SensorResponse>(await Api.GetSensorAsync(sensorId, (int)sensorType, assetSerialNumber)));

        /// <summary>
        /// Api is read when this method builds the delegate, not later when the call runs.
        /// </summary>
        public static IApiCall<bool> PostSensorAID(string sensorId, int sensorType, string authenticationId) =>
            Send(sensorId, sensorType, authenticationId, Api.PostSensorAIDAsync);

        public static IApiCall<bool> PostSensorPassKey(string sensorId, int sensorType, string passKey) =>
            Send(sensorId, sensorType, passKey, Api.PostSensorPassKeyAsync);

        public static IApiCall<bool> RestoreSensorPassKey(string sensorId, int sensorType, string passKey) =>
            Send(sensorId, sensorType, passKey, Api.RestoreSensorPassKeyAsync);

        public static IApiCall<bool> PutSensorFirmware(string sensorId, int sensorType, string firmwareVersion) =>
            Send(sensorId, sensorType, firmwareVersion, Api.PutSensorFirmwareAsync);

        public static IApiCall<bool> PostSensorFeatures(SensorFeatureRequest request) =>
            CreateApiCall(async () =>
            {
                await Api.PostSensorFeaturesAsync(Map<SensorFeatureRequestDTO>(request));
                return true;
            });

        /// <summary>
        /// Only the sensor identifier is set; the DTO's other members keep their defaults.
        /// </summary>
        public static IApiCall<SensorSubscriptionDetailsResponse> ActivateSubscription(string sensorId) =>
            CreateApiCall(async () => Map<SensorSubscriptionDetailsResponse>(
                await Api.ActivateSubscriptionAsync(new SensorValueRequestDTO { sensorIdentifier = sensorId })));

        /// <summary>
        /// The service method arrives as a delegate, so one body serves all value posts. The DTO is
        /// built only when the wrapped lambda runs.
        /// </summary>
        private static IApiCall<bool> Send(string sensorId, int sensorType, string value, System.Func<SensorValueRequestDTO, System.Threading.Tasks.Task> call) =>
            CreateApiCall(async () =>
            {
                await call(new SensorValueRequestDTO { sensorIdentifier = sensorId, sensorTypeID = sensorType, value = value });
                return true;
            });

        protected override Profile ProvideMapProfile() => new SensorApiProfile();
    }

    internal class SensorApiProfile : Profile
    {
        public SensorApiProfile()
        {
            CreateMap<SensorResponseDTO, SensorResponse>();
            CreateMap<SensorFeatureRequest, SensorFeatureRequestDTO>();
            // Pairs with the opposite map in CommonProfile, so feature values convert both ways.
            CreateMap<SensorFeatureValueRequest, SensorFeatureValueResponseDTO>();
        }
    }
}
