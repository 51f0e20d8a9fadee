using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.MsrDevice.Stub;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Tests.Network;
using Xunit;
using static DRAVEVIO.SmartSensor.Tests.Logic.ViewModels.ViewModelTests;

namespace DRAVEVIO.SmartSensor.Tests.Logic.ViewModels
{
    /// <summary>
    /// Adding an asset on an MSR unit (a fresh stand-in of its own) from the menu, as typed on the console.
    /// </summary>
    public class MsrAddAssetTests : IClassFixture<CloudFixture>, IDisposable
    {
        private static readonly MsrDeviceStub Unit = new MsrDeviceStub();
        private static readonly string UnitUrl = Unit.Start();

        public MsrAddAssetTests(CloudFixture cloud)
        {
            HostedApp.ShowLogin();
            Environment.SetEnvironmentVariable(MsrDeviceStub.UrlVariable, UnitUrl);
        }

        public void Dispose()
        {
            HostedApp.ShowLogin();
            Environment.SetEnvironmentVariable(MsrDeviceStub.UrlVariable, TestSetup.MsrUrl);
        }

        /// <summary>
        /// Setup (network set, platform set), the single pump profile, the nameplate of a unit that
        /// has no asset yet, then the unit creates the asset on the cloud and its dashboard opens; its channel
        /// configuration lists the profile's channels, also from the stored asset (the feature kept as JSON).
        /// </summary>
        [Fact]
        public async Task AddAssetOnTheUnitCommissionsItOnTheCloudAndOpensTheDashboard()
        {
            SignIn();
            // The sign-in's sync has stored the organization's plants that the asset info page lists.
            Type("tap ShowMenu", "tap AddAsset", "tap PairByQRCode", "type Serial number = M0002385", "tap Done", "answer OK", "tap Select Pump", "tap DONE");
            WaitFor(() => Screen.Top is ISetAssetInfoPage);
            Type("type AssetName = Pump M7", "type SerialNumber = 4712", "type SelectedPlant = Plant 1", "type SelectedAssetGroup = Organization", "tap Done");
            WaitFor(() => Screen.Top is ISetNameplatePage);
            Type("type Rated power = 7.5", "type Rotation speed = 1000", "type Rated voltage = 400", "type Rated current = 14", "type Line frequency = 50", "type Number of blades = 5", "type Impeller type = Channel impeller", "tap Done");
            WaitFor(() => Render().Contains("ShowNameplateSummary: True"));
            Type("tap Done", "answer Not now", "answer Done");
            WaitFor(() => Screen.Top is IAssetDashboardPage);

            var asset = (await DependencyManager.Resolve<AssetRepository>().GetAllAsync()).Single(a => a.AssetName == "Pump M7");
            Assert.IsAssignableFrom<IAssetDashboardPage>(Screen.Top);
            Assert.StartsWith("MSR0001__", asset.DeviceID);
            Assert.NotNull(asset.UniqueID);
            Assert.Equal(DependencyManager.Resolve<ISessionStore>().AuthSession.AuthToken, (string)Unit.Platform["ApiKey"]);
            // The nameplate typed for the unit's new (empty) nameplate reaches the asset on the cloud.
            Assert.Equal("7.5", AssetScreenTests.CloudAsset(asset.AssetID).AssetProperties.Single(p => p.AssetPropertyType == "Pump_Power").AssetPropertyValue);

            Type("tap SelectMenuItem Channel configuration");
            WaitFor(() => Render().Contains("-- Channels --"));
            Assert.Contains("CH3: Sensor 21-CH3 NDE", Render());
            Type("answer OK");
            await DependencyManager.Resolve<AssetRepository>().LoadAssetDetailAsync(asset);
            var channels = (ProfileConnectionInfo)asset.GetFeature(SensorFeatures.ChannelConfiguration).FeatureValue;
            Assert.Equal(new[] { "CH1", "CH2", "CH3" }, channels.ChannelMappings.Select(c => c.ChannelId));
        }

        /// <summary>
        /// Each line waits for what it acts on, as the console does.
        /// </summary>
        internal static void Type(params string[] lines)
        {
            foreach (var line in lines)
            {
                var done = false;
                var watch = System.Diagnostics.Stopwatch.StartNew();
                while (!done && watch.Elapsed < HostedApp.Limit)
                {
                    MainLoop.Current.Invoke(() => done = Screen.Do(line));
                    System.Threading.Thread.Sleep(done ? 300 : 50);
                }
                Assert.True(done, line + "\n" + Render());
            }
        }
    }
}
