/*
 * Drives the hosted app through its screen text commands, the way a user would, and checks what
 * ends up on the cloud afterwards. The first test walks the add-asset flow from sign-in to the
 * nameplate page. It checks that invalid input is rejected and that the typed values are stored on
 * the commissioned asset. The second test uses the motor nameplate builder directly on values read
 * from a unit. The third edits mounting data from an asset dashboard. Every test starts and ends
 * on the login screen, and the shared helpers come from ViewModelTests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate.Base;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Tests.Network;
using Xunit;
using static DRAVEVIO.SmartSensor.Tests.Logic.ViewModels.ViewModelTests;

namespace DRAVEVIO.SmartSensor.Tests.Logic.ViewModels
{
    /// <summary>
    /// The nameplate page of the add asset flow, built from the cloud's asset-type catalog, and the
    /// dashboard's mounting page, as typed on the screen.
    /// </summary>
    public class NameplateScreenTests : IClassFixture<CloudFixture>, IDisposable
    {
        /// <summary>
        /// Asking for CloudFixture makes xUnit build it once for the class, which sets the API url.
        /// The constructor and Dispose both return to the login screen, so each test begins with
        /// SignIn wherever the previous one stopped.
        /// </summary>
        public NameplateScreenTests(CloudFixture cloud) => HostedApp.ShowLogin();

        public void Dispose() => HostedApp.ShowLogin();

        [Fact]
        public void AddingAnAssetShowsTheMotorNameplateFieldsAndStoresTheValuesTyped()
        {
            SignIn();
            // The asset info page needs the organization's asset groups, which the sync after sign-in has stored.
            Do("tap ShowMenu");
            Do("tap AddAsset");
            // Sensor 10150003 must be listed by the scan before its Pair entry can be tapped; Do
            // fails the test at once if the entry is not there.
            WaitFor(() => Render().Contains("<Pair 10150003>"));
            Do("tap Pair 10150003");
            DoOnceShown("tap Select Motor");
            DoOnceShown("tap DONE");
            // The asset info page is laid out again as its lists load: each line is typed once the page takes it.
            DoOnceShown("type AssetName = Nameplate motor");
            DoOnceShown("type SelectedPlant = Plant 1");
            DoOnceShown("type SelectedAssetGroup = Organization");
            Do("tap Done");
            // The nameplate page is known to be open once the Rated power field is rendered with
            // its value 5.5.
            WaitFor(() => Render().Contains("[Rated power: 5.5]"));

            // A value that is not a number raises an "Enter a number" alert. After it is
            // dismissed, the field still shows 5.5, so the invalid text was not kept.
            Do("type Rated power = x");
            WaitFor(() => Render().Contains("Enter a number"));
            Do("answer OK");
            WaitFor(() => Render().Contains("[Rated power: 5.5]"));
            Assert.Contains("[Rated power: 5.5]", Render());
            Do("type Rated power = 7.5");
            Do("type Motor type = Induction");
            Do("tap Done");
            // Done is tapped twice before the optional-parameters prompt appears.
            Do("tap Done");
            WaitFor(() => Render().Contains("-- Optional parameters --"));
            Do("answer Not now");
            WaitFor(() => Render().Contains("Add asset success"));

            var api = DependencyManager.Resolve<IApiInvoker>();
            // Single needs exactly one cloud asset with this name, so a leftover asset of the same
            // name from an earlier run fails the test here.
            var asset = api.InvokeAsync(AssetApi.GetAssets(null)).Result.Single(a => a.AssetName == "Nameplate motor");
            // The asset is decommissioned before the asserts, which read the copy already fetched,
            // so a failing assert does not leave it on the cloud.
            api.InvokeAsync(AssetApi.DecommissionAsset(asset)).Wait();
            // The typed values come back as properties: 7.5 under Nameplate_Power and Induction
            // under ShaftRotationType. The asset also carries a single Motor configuration
            // profile.
            Assert.Equal("7.5", asset.AssetProperties.Single(p => p.AssetPropertyType == "Nameplate_Power").AssetPropertyValue);
            Assert.Equal("Induction", asset.AssetProperties.Single(p => p.AssetPropertyType == "ShaftRotationType").AssetPropertyValue);
            Assert.Equal("Motor", asset.ConfigurationProfiles.Single().ConfigurationProfileName);
        }

        /// <summary>
        /// Screen.Do is retried inside WaitFor until the page accepts the line, and done keeps the
        /// last attempt's result. If the wait ends without success, the assert fails with the line
        /// and the rendered screen.
        /// </summary>
        private static void DoOnceShown(string line)
        {
            var done = false;
            WaitFor(() => done = Screen.Do(line));
            Assert.True(done, line + "\n" + Render());
        }

        [Fact]
        public void MsrMotorNameplateWriteKeepsTheBearingManufacturersReadFromTheUnit()
        {
            SignIn();
            // The package drop that the builder reads is stored by the sync after sign-in.
            var builder = DependencyManager.ResolveKeyed<INameplateModelBuilder>(SensorTypeKey.MachSenseRMotor);
            // The data read from the unit holds a drive-side bearing and its manufacturer,
            // "Maker".
            var read = new NameplateData
            {
                NameplateMapperHelpers.CreateProperty("Nameplate_DSBearing", "6205"), NameplateMapperHelpers.CreateProperty("Nameplate_DS_Manufacturer", "Maker")
            };

            // Models are built for firmware "3.1.0" from the read data. The data to write back is
            // then built from both the read data and those models.
            var models = builder.BuildAdditionalParametersAsync(read, "3.1.0").Result;
            var written = builder.BuildUpdatedNameplateDataForSensor(read, models, false);

            // The manufacturer read from the unit must still be present in the data written back.
            Assert.Equal("Maker", written.Single(p => p.AssetPropertyType == "Nameplate_DS_Manufacturer").AssetPropertyValue);
        }

        [Fact]
        public void EditMountingInformationSavesTheChosenMountingAndKeepsTheOtherProperties()
        {
            // A fresh random DeviceID gives each run its own device. The single property,
            // Nameplate_Power 4, must survive the mounting edit.
            var asset = new AssetExtendedResponse
            {
                SensorTypeKey = SensorTypeKey.CoMoBaseMotor, DeviceID = Guid.NewGuid().ToString("N"),
                AssetProperties = new List<AssetPropertyResponse> { new AssetPropertyResponse { AssetPropertyType = "Nameplate_Power", AssetPropertyValue = "4" } }
            };
            var dashboard = AssetScreenTests.OpenDashboard("Mounted motor", asset);
            AssetScreenTests.SelectMenuItem(dashboard, DashboardMenuAction.EditMountingInformation);
            // The mounting page is open once it shows its terminal box position, Top.
            WaitFor(() => Render().Contains("[SelectedTerminalBoxPosition: Top]"));

            Do("type SelectedAssetMountingType = FlangeMount");
            Do("type SelectedTerminalBoxPosition = Left");
            Do("tap Done");
            // Saving returns to the dashboard; the cloud is read only after that.
            WaitFor(() => Screen.Top is IAssetDashboardPage);

            var stored = AssetScreenTests.CloudAsset(dashboard.Asset.AssetID).AssetProperties;
            Assert.Equal("FlangeMount", stored.Single(p => p.AssetPropertyType == "AssetMountingType").AssetPropertyValue);
            Assert.Equal("Left", stored.Single(p => p.AssetPropertyType == "TerminalBoxPosition").AssetPropertyValue);
            // Mounting type and terminal box position hold the chosen values, and Nameplate_Power
            // keeps 4.
            Assert.Equal("4", stored.Single(p => p.AssetPropertyType == "Nameplate_Power").AssetPropertyValue);
        }
    }
}
