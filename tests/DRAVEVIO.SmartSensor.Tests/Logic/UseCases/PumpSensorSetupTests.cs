/*
 * Checks that setting up a pump sensor whose passkey the cloud does not hold stops at a passkey
 * popup. It also checks that the typed passkey reaches the setup's success callback together with
 * the firmware version stored beforehand. The test seeds the local asset group and firmware
 * repositories, starts the setup on a pool thread, answers the popup on the main loop, and then
 * reads the first argument of the recorded success call.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Tests.Sdk;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Logic.UseCases
{
    [Collection(SdkTestHost.Name)]
    public class PumpSensorSetupTests : IClassFixture<HostedCloudFixture>, IDisposable
    {
        public PumpSensorSetupTests(HostedCloudFixture cloud)
        {
            // Only the getter of SdkTestHost.Radio is wanted here; the value it returns is
            // discarded.
            _ = SdkTestHost.Radio;
        }

        public void Dispose() => MainLoop.Current.Invoke(() => DependencyManager.Resolve<IPopupManager>().HideAllPopupsAsync());

        /// <summary>
        /// The cloud knows no passkey of the sensor: the sensor refuses none, the passkey is asked
        /// for; a pump sensor has no values job, so it reads none.
        /// </summary>
        [Fact]
        public async Task SetupOfPumpSensorAsksForThePasskey()
        {
            await DependencyManager.Resolve<AssetGroupRepository>().PutAsync(new AssetGroupResponse { AssetGroupID = 1, AssetGroupName = "Group" });
            // The stored FirmwareVersion 2.5.1 is the value the success callback must carry at the
            // end of the test.
            await DependencyManager.Resolve<FirmwareDetailsRepository>().PutAsync(new FirmwareDetailsResponse { FirmwareID = 2025, SensorType = SensorType.Pump, FirmwareVersion = "2.5.1" });

            // Runs on a pool thread so the test thread stays free to wait for the popup and answer
            // it before the setup's result is awaited.
            var setup = Task.Run(() => CommissioningUseCaseTests.Setup("20250009", SensorTypeKey.Pump));
            HostedApp.WaitFor(() => Screen.Render().Contains("[Passkey: ]"));
            MainLoop.Current.Invoke(() => Assert.True(Screen.Do("type Passkey = 1234") && Screen.Do("answer OK")));

            var result = (CommissioningParameters)(await setup).Args("OnSetupSensorForCommissioningSuccess")[0];
            Assert.Equal(("2.5.1", "1234"), (result.FirmwareVersion, result.AuthenticationID));
        }
    }
}
