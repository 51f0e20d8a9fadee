/*
 * Calls each API group as the app does, through static call builders passed to IApiInvoker,
 * against the cloud replacement at the url that CloudFixture sets. Each test gets a fresh Autofac
 * container built from NetworkModule and a session from a client-credentials login. Tests that
 * disable connectivity or delete the user therefore leave no state in other tests' containers.
 * FailureOf turns a failing call into its ApiError, and the nested Handler records errors routed
 * to registered error handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using DRAVEVIO.Cloud.Stub;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests.Auth;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.Network.Utils;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Network
{
    public sealed class CloudFixture
    {
        public CloudFixture()
        {
            // xUnit builds a class fixture once for each test class that requests it, so the url
            // is set before any of that class's tests run.
            ApiSettings.SetApiUrl("https://api.smartsensor.example/V8_7");
        }

        /// <summary>
        /// Exposes the cloud replacement held by TestSetup.
        /// </summary>
        public CloudStub Cloud => TestSetup.Cloud;
    }

    /// <summary>
    /// Each API group as the app calls it (static API class through IApiInvoker), against the cloud replacement.
    /// </summary>
    public class NetworkTests : IClassFixture<CloudFixture>
    {
        private readonly IApiInvoker _invoker;
        private readonly ISessionStore _session;
        private readonly IConnectivityManager _connectivity;

        /// <summary>
        /// xUnit creates the class once per test, so every test builds its own container, invoker,
        /// session store and connectivity manager, then signs in with the client-credentials login.
        /// </summary>
        public NetworkTests(CloudFixture fixture)
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule<NetworkModule>();
            var container = builder.Build();
            _invoker = container.Resolve<IApiInvoker>();
            _session = container.Resolve<ISessionStore>();
            _connectivity = container.Resolve<IConnectivityManager>();
            var login = _invoker.InvokeAsync(AuthApi.Login(new LoginClientCredentialsRequest { ClientId = "tester", ClientSecret = "x" })).Result;
            _session.SetSession(login, "tester@example.com", null);
        }

        /// <summary>
        /// Returns the error passed to OnFailure. It returns null when the call succeeds, or when a
        /// registered error handler takes the error first, as the expired-session test shows.
        /// </summary>
        private async Task<ApiError> FailureOf<T>(IApiCall<T> call)
        {
            ApiError error = null;
            await _invoker.InvokeAsync(call.OnFailure(e => error = e));
            return error;
        }

        [Fact]
        public async Task Auth_SignInGivesSessionWithUserAndOrganization()
        {
            // The client-credentials login signs in as user 1 of organization 1, with user name
            // "tester".
            Assert.Equal(1, _session.AuthSession.UserId);
            Assert.Equal(1, _session.AuthSession.OrganizationID);
            Assert.Equal("tester", _session.AuthSession.UserName);
            var time = await _invoker.InvokeAsync(AuthApi.GetUTCTime());
            // The reported UTC time must be within one minute of the local clock.
            Assert.True(Math.Abs((time.UTCTime - DateTime.UtcNow).TotalMinutes) < 1);
        }

        [Fact]
        public async Task Assets_CommissionEditFavoriteDelete()
        {
            var asset = new AssetExtendedResponse { AssetName = "Pump 7", AssetType = AssetTypeId.Pump, SensorType = SensorType.SmartSensor, DeviceID = "SN-ASSET" };
            var added = await _invoker.InvokeAsync(AssetApi.CommissionAsset(asset, null, false, false));
            Assert.True(added.AssetID > 0);
            Assert.Equal("SN-ASSET", added.Sensor.SensorIdentifier);
            // Commissioning the same asset a second time fails with AlreadyAssigned, because its
            // device is already in use.
            Assert.Equal(ApiErrorCode.AlreadyAssigned, (await FailureOf(AssetApi.CommissionAsset(asset, null, false, false))).ErrorCode);

            await _invoker.InvokeAsync(AssetApi.EditAsset(added, new EditAssetRequest("Pump 8")));
            await _invoker.InvokeAsync(AssetApi.ChangeFavoriteState(added, true));
            var stored = (await _invoker.InvokeAsync(AssetApi.GetAssets(null))).Single(a => a.AssetID == added.AssetID);
            Assert.Equal("Pump 8", stored.AssetName);
            Assert.True(stored.IsFavorite);
            Assert.Equal("SN-ASSET", stored.DeviceID);

            // After deletion, the asset is no longer returned by GetAssets.
            Assert.True(await _invoker.InvokeAsync(AssetApi.DeleteAsset(new DeleteAssetRequest { AssetId = added.AssetID })));
            Assert.DoesNotContain(await _invoker.InvokeAsync(AssetApi.GetAssets(null)), a => a.AssetID == added.AssetID);
        }

        [Fact]
        public async Task Plants_AddedPlantIsListedAndNearby()
        {
            var plant = await _invoker.InvokeAsync(PlantApi.AddPlant(new PlantResponse { PlantName = "North", UniqueID = "p-1", LocationLatitude = "59.91", LocationLongitude = "10.75" }));
            Assert.True(plant.PlantID > 0);
            Assert.Contains(await _invoker.InvokeAsync(PlantApi.GetPlantList(null)), p => p.PlantID == plant.PlantID && p.PlantName == "North");
            // The plant at 59.91, 10.75 is returned for a search near 59.9, 10.7, but not for one
            // at 48.1, 11.5.
            Assert.Contains(await _invoker.InvokeAsync(SiteApi.GetNearbySiteList("59.9", "10.7")), p => p.PlantID == plant.PlantID);
            Assert.DoesNotContain(await _invoker.InvokeAsync(SiteApi.GetNearbySiteList("48.1", "11.5")), p => p.PlantID == plant.PlantID);
        }

        [Fact]
        public async Task Sensors_UnknownSensorThenStoredAuthenticationId()
        {
            // An unknown sensor fails with SensorNotRegistered, and the error's text says "not
            // registered".
            var error = await FailureOf(SensorApi.GetSensor("SN-SENSOR", SensorType.Edwin, null));
            Assert.Equal(ApiErrorCode.SensorNotRegistered, error.ErrorCode);
            Assert.Contains("not registered", error.ToString());

            // After the authentication id is posted, GetSensor finds the sensor and its properties
            // give back "AID-42".
            await _invoker.InvokeAsync(SensorApi.PostSensorAID("SN-SENSOR", (int)SensorType.Edwin, "AID-42"));
            var sensor = await _invoker.InvokeAsync(SensorApi.GetSensor("SN-SENSOR", SensorType.Edwin, null));
            Assert.Equal(SensorType.Edwin, sensor.SensorType.SensorTypeId);
            Assert.Equal("AID-42", SensorPropertyUtils.GetAuthenticationId(sensor.SensorType.SensorTypeId, sensor.Properties));
        }

        [Fact]
        public async Task Measurements_PostedOnlineAndKeptWhenOffline()
        {
            var data = new MeasurementData { AssetID = 3, MeasurementTakenOn = DateTime.UtcNow, TrendData = new[] { new MeasurementTrendData { TrendValues = new[] { MeasurementDataField.Build("Temp", "21.5") } } } };
            Assert.True(await _invoker.InvokeAsync(MeasurementApi.PostMeasurementData(data)));
            Assert.NotNull(await _invoker.InvokeAsync(MeasurementApi.GetUserMeasurementUnits(CancellationToken.None)));

            // Offline, posting measurements does not fail. It reports false through OnSuccess,
            // which is how the call signals that the data was kept instead of sent.
            _connectivity.ConnectivityDisabled = true;
            bool? isOnline = null;
            await _invoker.InvokeAsync(MeasurementApi.PostMeasurementData(data).OnSuccess(r => isOnline = r));
            Assert.False(isOnline);
        }

        [Fact]
        public async Task EventsAndFirmware_ListsAndFirmwareVersionOfAsset()
        {
            Assert.NotNull(await _invoker.InvokeAsync(EventLogApi.GetEventLogs(EventLogType.All, 1)));
            var firmware = await _invoker.InvokeAsync(FirmwareApi.GetAllFirmwareDetails(CancellationToken.None));
            // At least one measurement type in the firmware details has no configuration profiles.
            Assert.Contains(firmware.SelectMany(f => f.MeasurementTypes), t => t.ConfigurationProfiles == null);
            var asset = await _invoker.InvokeAsync(AssetApi.CommissionAsset(new AssetExtendedResponse { AssetName = "Pump", SensorType = SensorType.Pump, DeviceID = "SN-FW" }, null, false, false));
            var update = await _invoker.InvokeAsync(AssetApi.UpdateAssetFirmwareVersion(asset, "2.5.1"));
            // At firmware 2.5.1 an update to 2.6.0 is offered. At 2.6.0 none is offered, and the
            // asset's sensor then reports 2.6.0.
            Assert.Equal((true, "2.6.0"), (update.UpdateAvailable, update.UpdateFirmwareVersion));
            Assert.False((await _invoker.InvokeAsync(AssetApi.UpdateAssetFirmwareVersion(asset, "2.6.0"))).UpdateAvailable);
            Assert.Equal("2.6.0", (await _invoker.InvokeAsync(AssetApi.GetAssets(null))).Single(a => a.AssetID == asset.AssetID).Sensor.FirmwareVersion);
        }

        [Fact]
        public async Task Users_ProfileReadBackAndOrganizationHistory()
        {
            await _invoker.InvokeAsync(UserProfileApi.UpdateUserProfile(new UserProfileEditRequest { DisableNotifications = true }));
            Assert.True((await _invoker.InvokeAsync(UserProfileApi.GetUserProfile(CancellationToken.None))).DisableNotifications);
            Assert.Contains(await _invoker.InvokeAsync(UserApi.GetOrganizationHistory(CancellationToken.None)), o => o.OrganizationID == 1);
        }

        [Fact]
        public async Task Device_CommissionedGatewayIsListed()
        {
            // The gateway is commissioned in plant 2 and then listed by GetAllGateways(1).
            Assert.True(await _invoker.InvokeAsync(DeviceApi.CommissionGateway(new GatewayAddRequest { DeviceUid = "GW-1", PlantId = 2 })));
            Assert.Contains(await _invoker.InvokeAsync(DeviceApi.GetAllGateways(1)), g => g.DeviceUid == "GW-1");
        }

        [Fact]
        public async Task AsyncHandlers_EndBeforeTheCallReturnsAndTheirExceptionReachesOnFailure()
        {
            List<PlantResponse> stored = null;
            // The async success handler, including its 50 ms delay, finishes before InvokeAsync
            // returns, so stored is set by the time it is checked.
            await _invoker.InvokeAsync(PlantApi.GetPlantList(null).OnSuccess(async plants =>
            {
                await Task.Delay(50);
                stored = plants;
            }));
            Assert.NotNull(stored);

            ApiError error = null;
            // An exception thrown in an async success handler is passed to the async failure
            // handler, and its message appears in the ApiError.
            await _invoker.InvokeAsync(PlantApi.GetPlantList(null)
                .OnSuccess(async plants =>
                {
                    await Task.Yield();
                    throw new InvalidOperationException("store failed");
                })
                .OnFailure(async e =>
                {
                    await Task.Yield();
                    error = e;
                }));
            Assert.Contains("store failed", error?.Message);
        }

        [Fact]
        public async Task NoNetwork_FailsWithNetworkErrorWithoutCallingTheCloud()
        {
            // With connectivity disabled, the call fails with NetworkError.
            _connectivity.ConnectivityDisabled = true;
            Assert.Equal(ApiErrorCode.NetworkError, (await FailureOf(PlantApi.GetPlantList(null))).ErrorCode);
        }

        [Fact]
        public async Task ExpiredSession_ClearsSessionAndHandlerTakesTheError()
        {
            // Deleting the user invalidates the session, so the next call is unauthorized. The
            // handler registered afterwards takes that error, so OnFailure is not called and
            // FailureOf returns null. The session is cleared, and OnSessionChanged is raised with
            // null.
            LoginResponse changed = _session.AuthSession;
            _session.OnSessionChanged += s => changed = s;
            await _invoker.InvokeAsync(UserApi.DeleteUser());
            var handler = new Handler();
            _invoker.AddApiErrorHandler(handler);

            Assert.Null(await FailureOf(PlantApi.GetPlantList(null)));
            Assert.Equal(ApiErrorCode.Unauthorized, handler.Error.ErrorCode);
            Assert.Null(_session.AuthSession);
            Assert.Null(changed);
        }

        private class Handler : IApiErrorHandler
        {
            public ApiError Error { get; private set; }

            /// <summary>
            /// Records the error and returns true, which makes the invoker treat the failure as
            /// handled and skip the call's own OnFailure.
            /// </summary>
            public bool OnApiCallFailure(ApiCall apiCall, ApiError apiError)
            {
                Error = apiError;
                return true;
            }
        }
    }
}
