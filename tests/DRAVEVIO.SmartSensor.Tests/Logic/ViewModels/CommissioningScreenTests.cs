/*
 * Exercises the commissioning selection popup and the commissioning toolset by calling view model
 * commands as the popup and pages would. One test drives the popup directly from the login page
 * and reads its outcome through the callback it was shown with. The others sign in and reach the
 * toolset from the menu through OpenToolset. One commissions the simulated gateway and then finds
 * it listed with its details. One checks that the toolset's sensor scan leaves the gateway out.
 * Constructor and Dispose reset to the login page, since every test shares the app's screen stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.Logic.ViewModels.CommissioningSelection;
using DRAVEVIO.SmartSensor.Logic.ViewModels.CommissioningToolset;
using DRAVEVIO.SmartSensor.Tests.Network;
using Xunit;
using static DRAVEVIO.SmartSensor.Tests.Logic.ViewModels.ViewModelTests;

namespace DRAVEVIO.SmartSensor.Tests.Logic.ViewModels
{
    /// <summary>
    /// The commissioning selection popup and the commissioning toolset, through their view models'
    /// commands as the popup and the pages call them.
    /// </summary>
    public class CommissioningScreenTests : IClassFixture<CloudFixture>, IDisposable
    {
        /// <summary>
        /// The simulated gateway DRAVEVIO-GW-C-0A1B2C3D4E5F, as the scan names it.
        /// </summary>
        private const string Gateway = "0A:1B:2C:3D:4E:5F";

        public CommissioningScreenTests(CloudFixture cloud) => HostedApp.ShowLogin();

        public void Dispose() => HostedApp.ShowLogin();

        [Fact]
        public void SelectionOfGenericProfilesGivesTheUnitsChannelsAndTheirFeature()
        {
            // The test expects this to be the only generic profile offered once Pump is picked,
            // and the very instance the callback hands back.
            var channelsProfile = new ConfigurationProfile { ConfigurationProfileId = 21, ConfigurationProfileName = "Pump channels", AssetTypeId = AssetTypeId.Pump, AssetTypeDescription = "Pump", AllowMultipleSelection = true };
            var profiles = new[]
            {
                new ConfigurationProfile { ConfigurationProfileId = 1, ConfigurationProfileName = "Induction", AssetTypeId = AssetTypeId.Motor, AssetTypeDescription = "Motor" },
                new ConfigurationProfile { ConfigurationProfileId = 2, ConfigurationProfileName = "Centrifugal", AssetTypeId = AssetTypeId.Pump, AssetTypeDescription = "Pump" },
                channelsProfile
            };
            // The channel step later lists CH1, CH2 and CH3 for this unit.
            var unit = new SensorInformation { DeviceID = "MSR0001__2", SensorTypeKey = SensorTypeKey.MachSenseRPump, FirmwareVersion = "3.1.0" };
            (DialogResult Result, List<ConfigurationProfile> Profiles, SensorFeatureRequest Feature)? chosen = null;
            // The popup is shown on the main loop and its task is discarded. Its result arrives
            // only through the callback, which fills chosen, so the test waits on chosen rather
            // than on the task. No sign-in happens first.
            MainLoop.Current.Invoke(() => _ = DependencyManager.Resolve<IPopupManager>().ShowCommissioningPopupAsync(unit, profiles, (r, p, f) => chosen = (r, p, f)));
            WaitFor(() => Screen.Top.BindingContext is CommissioningSelectionViewModel);
            var selection = (CommissioningSelectionViewModel)Screen.Top.BindingContext;

            // Step properties are set on the main loop as their bound page would set them; the
            // cast assumes the popup opens on the asset type step.
            MainLoop.Current.Invoke(() => ((AssetTypeSelectionStep)selection.CurrentStep).SelectedAssetType = ((AssetTypeSelectionStep)selection.CurrentStep).Items.Single(i => i.AssetTypeId == AssetTypeId.Pump));
            Execute(selection, "Next");
            var profileStep = Assert.IsType<ConfigurationProfileSelectionStep>(selection.CurrentStep);
            MainLoop.Current.Invoke(() =>
            {
                // Standard is switched off so the generic profile added next is the selection that
                // Next carries forward.
                profileStep.IsStandardSelected = false;
                profileStep.SelectedGenericProfiles.Add(profileStep.GenericProfiles.Single());
            });
            Execute(selection, "Next");
            // The channel step may appear after Next returns, hence the wait before the type
            // check.
            WaitFor(() => selection.CurrentStep is ChannelDetailsStep);
            var channels = Assert.IsType<ChannelDetailsStep>(selection.CurrentStep);
            Execute(selection, "Next");
            WaitFor(() => chosen != null);

            Assert.Equal(new[] { "CH1", "CH2", "CH3" }, channels.ChannelDetails.Select(c => c.Channel));
            Assert.Equal(DialogResult.Confirm, chosen.Value.Result);
            Assert.Same(channelsProfile, chosen.Value.Profiles.Single());
            Assert.NotNull(chosen.Value.Feature);
            // After confirming, the popup is gone and the login page it covered is on top again.
            Assert.IsAssignableFrom<ILoginPage>(Screen.Top);
        }

        [Fact]
        public void GatewayCommissionedFromTheToolsetIsListedWithItsDetails()
        {
            SignIn();
            // The sign-in's sync has stored the organization's plants.
            var landing = OpenToolset();
            Execute(landing, "GoGatewayCommissionPage");
            // A rendered title starting with "-- " marks the first dialog, which must be
            // acknowledged before the scan starts.
            WaitFor(() => Render().Contains("-- "));
            Do("answer OK");
            // Pair can only be given the gateway once the scan has listed it, so the test waits
            // for that entry first.
            WaitFor(() => (Screen.Top.BindingContext as SensorScanViewModel)?.NearbyDevices.Any(d => d.Name == Gateway) == true);
            var scan = (SensorScanViewModel)Screen.Top.BindingContext;
            Execute(scan, "Pair", scan.NearbyDevices.First(d => d.Name == Gateway));
            // The pairing result dialog names the gateway's address and offers OK.
            WaitFor(() => Render().Contains(Gateway) && Render().Contains("<OK>"));
            Do("answer OK");
            // PlantList being set shows the plants have loaded, so the plant can then be typed by
            // name.
            WaitFor(() => (Screen.Top.BindingContext as SetAssetInfoViewModel)?.PlantList != null);
            Do("type SelectedPlant = Plant 1");
            Execute((SetAssetInfoViewModel)Screen.Top.BindingContext, "Done");
            WaitFor(() => Screen.Top is IAssetListPage);

            // Done left the asset list on top, so the toolset is opened again from the menu.
            landing = OpenToolset();
            Execute(landing, "GoGatewayInformationPage");
            WaitFor(() => (Screen.Top.BindingContext as CommissioningToolsetGatewayInformationViewModel)?.Gateways.Any(g => g.DeviceUID == Gateway) == true);
            var information = (CommissioningToolsetGatewayInformationViewModel)Screen.Top.BindingContext;
            Execute(information, "GoGatewayDetailsPage", information.Gateways.First(g => g.DeviceUID == Gateway));
            WaitFor(() => Screen.Top.BindingContext is CommissioningToolsetGatewayDetailsViewModel);

            var details = Assert.IsType<CommissioningToolsetGatewayDetailsViewModel>(Screen.Top.BindingContext);
            Assert.Equal(Gateway, details.Gateway.DeviceUID);
            Assert.NotEmpty(details.AccessControlers);
        }

        [Fact]
        public void ToolsetScanListsNearbySensorsButNoGateway()
        {
            SignIn();
            Execute(OpenToolset(), "GoScanSensorsPage");
            // Waiting until a known simulated sensor is listed shows the scan has run, so the
            // later absence check cannot pass on an empty list.
            WaitFor(() => (Screen.Top.BindingContext as CommissioningToolsetScanSensorViewModel)?.NearbyDevices.Any(d => d.Name == "10150001") == true);

            var scan = (CommissioningToolsetScanSensorViewModel)Screen.Top.BindingContext;
            // ToList takes a snapshot so the check runs on a fixed set while the scan may still be
            // adding devices.
            Assert.DoesNotContain(scan.NearbyDevices.ToList(), d => d.Name == Gateway);
        }

        /// <summary>
        /// Opens the commissioning toolset from the navigation menu.
        /// </summary>
        private static CommissioningToolsetLandingViewModel OpenToolset()
        {
            // Any page with the navigation menu works as a start; the command replaces what is on
            // top with the toolset landing page.
            Execute(MenuScreenTests.OpenMenu(), "GoCommissioningToolset");
            WaitFor(() => Screen.Top.BindingContext is CommissioningToolsetLandingViewModel);
            return Assert.IsType<CommissioningToolsetLandingViewModel>(Screen.Top.BindingContext);
        }
    }
}
