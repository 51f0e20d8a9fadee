/*
 * Drives the commissioning toolset's sensor and gateway pages through the screen. The tests create
 * what those pages list directly on the cloud and in the local repositories, and they decommission
 * and delete it in finally blocks so later scans still find sensor 10150002 free. One test checks
 * that an edited external reference survives signing out and in again. The last test posts raw
 * data while connectivity is disabled. It checks that the batch stays in the repository and change
 * log queue through an offline sync, and that the next online sync empties both. Invoke and
 * CommissionGateway are shared helpers that call the API synchronously.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests.Auth;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Sync;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.Tests.Network;
using Xunit;
using static DRAVEVIO.SmartSensor.Tests.Logic.ViewModels.ViewModelTests;

namespace DRAVEVIO.SmartSensor.Tests.Logic.ViewModels
{
    /// <summary>
    /// The toolset's sensor and gateway pages as the screen shows them, the asset's external reference
    /// kept in the local database, and raw data stored offline sent by the next online sync.
    /// </summary>
    public class ToolsetValuesTests : IClassFixture<CloudFixture>, IDisposable
    {
        /// <summary>
        /// The gateway address used by every test. The gateway list shows it by name as
        /// DRAVEVIO-GW-C- followed by the address without colons.
        /// </summary>
        private const string Gateway = "0A:1B:2C:3D:4E:5F";

        public ToolsetValuesTests(CloudFixture cloud) => HostedApp.ShowLogin();

        public void Dispose() => HostedApp.ShowLogin();

        [Fact]
        public void SensorDetailShowsItsFieldsAndGateway()
        {
            SignIn();
            // The asset is commissioned in the gateway's plant so that its detail page can show
            // that gateway.
            var plantId = CommissionGateway();
            var asset = Invoke(AssetApi.CommissionAsset(new AssetExtendedResponse
            {
                AssetName = "Fan 22", SerialNumber = "SN-Fan 22", SensorTypeKey = SensorTypeKey.CoMoBaseGeneric, DeviceID = "10150002", PlantID = plantId
            }, null, false, false));
            // The asset is put in the local repository as well, which is where the toolset's
            // memory storage is filled from.
            DependencyManager.Resolve<AssetRepository>().PutAsync(asset).Wait();
            try
            {
                // The toolset lists sensors from this memory storage, so the page is opened only
                // after the sensor has reached it.
                WaitFor(() => DependencyManager.Resolve<MemoryStorage<AssetExtendedResponse>>().Items.Any(a => a.Sensor?.SensorIdentifier == "10150002"));
                Open<ICommissioningToolsetSensorListPage>();
                // The wait covers both the sensor entry and the end of the list refresh before the
                // tap.
                WaitFor(() => Render().Contains("<GoToDetail 10150002>") && !Render().Contains("IsRefreshing: True"));
                Do("tap GoToDetail 10150002");

                // The gateway heading and its entry are rendered on separate lines.
                WaitFor(() => Render().Contains($"Gateways:\n- {Gateway}"));
                Assert.Contains($"- Collected by: {Gateway}", Render());
                Assert.Contains($"Gateways:\n- {Gateway}", Render());
            }
            finally
            {
                // The scans of other tests find 10150002 not commissioned.
                Invoke(AssetApi.DecommissionAsset(AssetScreenTests.CloudAsset(asset.AssetID)));
                // The local copy is deleted too, so the local lists no longer show the sensor.
                DependencyManager.Resolve<AssetRepository>().DeleteAsync(asset).Wait();
            }
        }

        [Fact]
        public void GatewayIsListedByNameAndItsDetailsShowValues()
        {
            SignIn();
            CommissionGateway();
            Open<ICommissioningToolsetGatewayInformationPage>();
            // The gateway is found by its generated name, not by its address.
            WaitFor(() => Render().Contains("<GoGatewayDetailsPage DRAVEVIO-GW-C-0A1B2C3D4E5F>"));
            Do("tap GoGatewayDetailsPage DRAVEVIO-GW-C-0A1B2C3D4E5F");

            WaitFor(() => Screen.Top is ICommissioningToolsetGatewayDetailsPage);
            // These values, and the online status below, are the ones the cloud replacement
            // reports for the commissioned gateway.
            Assert.Contains("- Container version: 1.0.3", Render());
            Assert.Contains("- Agent version: 2.4.0", Render());
            // Online since its commissioning.
            Assert.Contains("- GW online status: Online", Render());
        }

        [Fact]
        public void ExternalReferenceIsKeptAfterANewSignIn()
        {
            var dashboard = AssetScreenTests.OpenDashboard("Motor 22");
            AssetScreenTests.SelectMenuItem(dashboard, DashboardMenuAction.EditAssetInformation);
            WaitFor(() => Screen.Top.BindingContext is SetAssetInfoViewModel);
            // The reference is typed on the asset info page opened from the dashboard menu.
            Do("type ExternalReference = EXT-42");
            Do("tap Done");
            WaitFor(() => Screen.Top is IAssetDashboardPage);

            // Signing out and in again runs a new sync. The reference must still be shown
            // afterwards, and it must also be stored in the local asset repository.
            HostedApp.ShowLogin();
            SignIn();
            HostedApp.WaitForSync();
            WaitFor(() => Render().Contains("<OpenAsset Motor 22>"));
            Do("tap OpenAsset Motor 22");

            WaitFor(() => Render().Contains("ExternalReference: EXT-42"));
            Assert.Equal("EXT-42", DependencyManager.Resolve<AssetRepository>().FindAsync(a => a.UniqueID == dashboard.Asset.UniqueID).Result.ExternalReference);
        }

        [Fact]
        public async Task RawDataStoredOfflineIsSentByTheNextSync()
        {
            // A session without the sign-in's sync, which could replace the stored assets with an older list.
            DependencyManager.Resolve<ISessionStore>().SetSession(Invoke(AuthApi.Login(new LoginClientCredentialsRequest { ClientId = "tester", ClientSecret = "x" })), "tester@example.com", null);
            // The asset is commissioned before connectivity is disabled, because commissioning
            // needs the cloud.
            var asset = await SyncEngineTests.CommissionAsync("RAW-22");
            var connectivity = DependencyManager.Resolve<IConnectivityManager>();
            var rawData = DependencyManager.Resolve<RawDataRequestRepository>();
            var queue = DependencyManager.Resolve<ChangeLogQueue>();
            // Connectivity is restored in finally, so the following steps and tests run online
            // even if the post or the sync throws.
            connectivity.ConnectivityDisabled = true;
            try
            {
                // One velocity value, 2.5, is posted while offline, so the use case has to keep it
                // locally.
                await DependencyManager.Resolve<PostRawDataUseCase>().ExecuteAsync(new PostRawDataUseCase.Parameter
                {
                    Asset = asset,
                    RawDataRequest = new TimeBasedKPIRequest
                    {
                        AssetID = asset.AssetID, AssetUniqueID = asset.UniqueID,
                        Values = new List<TimeBasedKPIValueRequest> { new TimeBasedKPIValueRequest { Key = "Velocity", CreatedOn = DateTime.UtcNow, Value = 2.5 } }
                    }
                });
                // A sync that runs offline as well keeps the batch for the next one.
                HostedApp.WaitForSync();
                await DependencyManager.Resolve<ISyncEngine>().StartAsync();
            }
            finally
            {
                connectivity.ConnectivityDisabled = false;
            }
            // After the offline run, the change log queue holds an entry for the asset and the raw
            // data repository still holds its request.
            WaitFor(() => queue.GetAll().Any(c => c.EntityId == asset.UniqueID));
            Assert.NotEmpty(await rawData.FindAllAsync(r => r.AssetUniqueID == asset.UniqueID));

            // With connectivity back, one sync sends the batch, which removes both the queue entry
            // and the stored request for this asset.
            HostedApp.WaitForSync();
            await DependencyManager.Resolve<ISyncEngine>().StartAsync();

            Assert.DoesNotContain(queue.GetAll(), c => c.EntityId == asset.UniqueID);
            Assert.Empty(await rawData.FindAllAsync(r => r.AssetUniqueID == asset.UniqueID));
        }

        /// <summary>
        /// The simulated gateway commissioned on the cloud in the organization's plant, whose id it returns.
        /// </summary>
        private static int CommissionGateway()
        {
            // First throws if the organization has no plant named "Plant 1"; the id is returned to
            // callers that place assets in the same plant.
            var plantId = Invoke(PlantApi.GetPlantList(null)).First(p => p.PlantName == "Plant 1").PlantID;
            Invoke(DeviceApi.CommissionGateway(new GatewayAddRequest { DeviceUid = Gateway, PlantId = plantId, GatewayTypeId = GatewayDeviceType.Cassia }));
            return plantId;
        }

        /// <summary>
        /// Blocks on the call with .Result, so any exception from the call reaches the test wrapped
        /// in an AggregateException.
        /// </summary>
        private static T Invoke<T>(IApiCall<T> call) => DependencyManager.Resolve<IApiInvoker>().InvokeAsync(call).Result;
    }
}
