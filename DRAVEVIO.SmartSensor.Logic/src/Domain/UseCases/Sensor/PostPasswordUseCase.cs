/*
 * Stores a sensor passkey on the server and, on success, records it on the sensor information and
 * in the local asset repository. The target is either a server asset or a bare ISensorInformation
 * when no asset exists. A passkey equal to the sensor type's default is sent and stored as null.
 * The result reaches the optional callback only after the API call and the local save have
 * finished.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor
{
    public class PostPasswordUseCase : IUseCase<PostPasswordUseCase.Parameter, PostPasswordUseCase.ICallback>
    {
        public interface ICallback
        {
            void OnPostPasswordSuccess();
            void OnPostPasswordFail(string error);
        }

        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
            public ISensorInformation WithoutAsset { get; set; }
            public string Passkey { get; set; }
            /// <summary>
            /// Selects the restore API instead of the normal post API. ChangePasswordUseCase sets
            /// it when it puts the old passkey back.
            /// </summary>
            public bool RetryOnSyncIfFails { get; set; }
            /// <summary>
            /// Asset takes precedence, and WithoutAsset is used only when Asset is null.
            /// </summary>
            public ISensorInformation SensorInfo { get => Asset ?? WithoutAsset; }
        }

        private readonly IApiInvoker _apiInvoker;
        private readonly AssetRepository _assetRepository;

        private PasswordInformation _passwordInfo;

        private Parameter _parameters;
        private ICallback _callback;

        public PostPasswordUseCase(IApiInvoker apiInvoker, AssetRepository assetRepository)
        {
            _apiInvoker = apiInvoker;
            _assetRepository = assetRepository;
        }

        public async Task ExecuteAsync(Parameter parameters, ICallback callback = null)
        {
            _parameters = parameters;
            _callback = callback;
            var sensorUtils = DependencyManager.ResolveKeyed<ISensorUtils>(_parameters.SensorInfo.SensorTypeKey);
            _passwordInfo = sensorUtils.GetPasswordInformation();
            await PostPasskeyAsync(_parameters.Passkey);
        }

        public void Stop()
        { }

        private async Task PostPasskeyAsync(string passkey)
        {
            var sensorId = _parameters.SensorInfo.DeviceID;
            var sensorType = (int)_parameters.SensorInfo.SensorTypeKey.SensorType;
            // The default passkey is normalized to null, so the server and the local copy hold
            // null rather than the default value.
            passkey = passkey == _passwordInfo.DefaultPasskey ? null : passkey;
            var postApiCall = _parameters.RetryOnSyncIfFails
                ? SensorApi.RestoreSensorPassKey(sensorId, sensorType, passkey)
                : SensorApi.PostSensorPassKey(sensorId, sensorType, passkey);
            await _apiInvoker.InvokeAsync(
                postApiCall
                    .OnSuccess(async response =>
                    {
                        // The local save finishes before the success callback, so the caller
                        // already sees the updated SensorInfo.
                        await SavePasskeyChangeAsync(sensorId, sensorType, passkey);
                        _callback?.OnPostPasswordSuccess();
                    })
                    .OnFailure((ApiError resp) =>
                    {
                        _callback?.OnPostPasswordFail(resp.Message);
                    })
            );
        }

        private async Task SavePasskeyChangeAsync(string sensorId, int sensorType, string passkey)
        {
            // Written to whichever object SensorInfo resolves to, either Asset or WithoutAsset.
            _parameters.SensorInfo.AuthenticationPassKey = passkey;
            await SavePasskeyAsAidIfNecessaryAsync(sensorId, sensorType, passkey);

            //If this is for local in offine mode then fo not try update asset without ID
            if(_parameters.Asset != null)
                await _assetRepository.PutAsync(_parameters.Asset);
        }

        private async Task SavePasskeyAsAidIfNecessaryAsync(string sensorId, int sensorType, string passkey)
        {
            if (!_passwordInfo.IsAidSupported || passkey == null)
            {
                // On success, the same passkey value, which may be null, is recorded as
                // AuthenticationID.
                await _apiInvoker.InvokeAsync(
                    SensorApi.PostSensorAID(sensorId, sensorType, passkey)
                        .OnSuccess(resp => _parameters.SensorInfo.AuthenticationID = passkey)
                );
            }
        }
    }
}
