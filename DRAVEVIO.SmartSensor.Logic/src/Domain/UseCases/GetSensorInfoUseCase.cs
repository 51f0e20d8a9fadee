/*
 * Looks up a sensor through the API and turns the answer into a SensorInfoResult, remembering
 * successful lookups per parameter set. ExecuteAsync first serves a cached entry when UseCache
 * allows it. Otherwise it invokes SensorApi.GetSensor, and the OnSuccess and OnFailure handlers
 * fill a local result that is returned after InvokeAsync completes. The optional callback receives
 * the same outcome. Parameters define value equality so they can act as dictionary keys.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.Network.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Use case to get the sensor complementary information
    /// </summary>
    public class GetSensorInfoUseCase : IUseCase<GetSensorInfoUseCase.Parameters, SensorInfoResult, GetSensorInfoUseCase.ICallback>
    {
        private readonly IApiInvoker _apiInvoker;
        /// <summary>
        /// Lives as long as this instance and has no eviction. Only lookups that return a non-null
        /// sensor are stored, so not-found and error outcomes are fetched again on the next call.
        /// </summary>
        private readonly IDictionary<Parameters, SensorInfoResult> _resultCache;

        /// <summary>
        /// GetSensorInfoUseCase constructor
        /// </summary>
        /// <param name="apiInvoker">The apiInvoker</param>
        public GetSensorInfoUseCase(IApiInvoker apiInvoker)
        {
            _apiInvoker = apiInvoker;
            _resultCache = new Dictionary<Parameters, SensorInfoResult>();
        }

        /// <summary>
        /// Executes the use case
        /// </summary>
        /// <param name="parameters">Parameters to get the sensor info</param>
        /// <param name="callback">The callback when success</param>
        /// <returns>The completed task</returns>
        public async Task<SensorInfoResult> ExecuteAsync(Parameters parameters, ICallback callback = null)
        {
            if (parameters.UseCache && _resultCache.ContainsKey(parameters))
            {
                callback?.OnGetSensorInfoSuccess(_resultCache[parameters]);
                return _resultCache[parameters];
            }

            // Stays null if the call succeeds but returns a null sensor; the callback is then not
            // invoked at all.
            SensorInfoResult result = null;
            await _apiInvoker.InvokeAsync(
                SensorApi.GetSensor(parameters.SensorId, parameters.SensorType, parameters.AssetSerialNumber)
                    .OnSuccess(sensor =>
                    {
                        if (sensor != null)
                        {
                            // The authentication id is derived from the sensor's type id and its
                            // property list.
                            string authenticationId = SensorPropertyUtils.GetAuthenticationId(sensor.SensorType.SensorTypeId, sensor.Properties);
                            var aux = new SensorInfoResult { Sensor = sensor, AuthenticationId = authenticationId, IsRegistered = true };
                            // Indexer assignment adds or replaces, so a repeated lookup with
                            // UseCache false refreshes the cached entry instead of throwing.
                            _resultCache[parameters] = aux;
                            result = aux;
                            callback?.OnGetSensorInfoSuccess(result);
                        }
                    })
                    .OnFailure(error =>
                    {
                        if (error.ErrorCode == ApiErrorCode.SENSOR_ID_DOES_NOT_EXIST)
                        {
                            // A sensor id unknown to the server is reported as success with an
                            // empty result (no Sensor, IsRegistered not set here), which lets
                            // callers tell "not registered" apart from a real failure.
                            callback?.OnGetSensorInfoSuccess(result = new SensorInfoResult());
                        }
                        else
                        {
                            // Other errors are both returned inside the result and reported
                            // through OnGetSensorInfoFail.
                            result = new SensorInfoResult { Error = error };
                            callback?.OnGetSensorInfoFail(error);
                        }
                    }));
            return result;
        }

        /// <summary>
        /// Stops the use case
        /// </summary>
        public void Stop() { }

        /// <summary>
        /// Parameters to get the sensor complementary information
        /// </summary>
        public class Parameters
        {
            /// <summary>
            /// Sensor identifier
            /// </summary>
            public string SensorId { get; set; }

            /// <summary>
            /// Sensor type
            /// </summary>
            public SensorType SensorType { get; set; }

            /// <summary>
            /// Asset serial number
            /// </summary>
            public string AssetSerialNumber { get; set; }

            /// <inheritdoc />
            public override bool Equals(object obj)
            {
                // Two parameter objects match when SensorId, SensorType and AssetSerialNumber are
                // equal, whatever their UseCache values.
                return obj is Parameters parameters &&
                       SensorId == parameters.SensorId &&
                       SensorType == parameters.SensorType &&
                       AssetSerialNumber == parameters.AssetSerialNumber;
            }

            /// <inheritdoc />
            public override int GetHashCode()
            {
                // Folds each equality field into a running value by multiply-and-add, matching the
                // fields Equals compares. EqualityComparer<string>.Default tolerates null strings.
                int hashCode = -1103594161;
                hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(SensorId);
                hashCode = hashCode * -1521134295 + SensorType.GetHashCode();
                hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(AssetSerialNumber);
                return hashCode;
            }

            /// <summary>
            /// Flag that indicates that results should be cached
            /// </summary>
            public bool UseCache { get; set; } = true;

        }

        /// <summary>
        /// GetSensorInfoUseCase callback
        /// </summary>
        public interface ICallback
        {
            /// <summary>
            /// OnGetSensorInfoSuccess
            /// </summary>
            /// <param name="result">The obtained sensor info</param>
            void OnGetSensorInfoSuccess(SensorInfoResult result);

            /// <summary>
            /// OnGetSensorInfoFail
            /// </summary>
            /// <param name="error">The error</param>
            void OnGetSensorInfoFail(ApiError error);
        }
    }
}
