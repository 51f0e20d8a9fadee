/*
 * Resolves pump-sensor jobs by SensorTypeKey.Pump and runs them against the simulated pump. The
 * recorded callbacks are used to check a firmware read, a failed authentication and a
 * synchronization setup. Sensor builds the asset with whatever passkey each case needs.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Tests.Sdk;
using DRAVEVIO.SmartSensor.Tests.Sdk.SmartSensor;
using Xunit;
using Contract = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Tests.Logic.Jobs
{
    /// <summary>
    /// SmartSensor pump jobs, resolved by key as the use cases do, against the simulated pump sensor.
    /// </summary>
    [Collection(SdkTestHost.Name)]
    public class SmartSensorJobsTests
    {
        public SmartSensorJobsTests()
        {
            HostedApp.Start();
            // The discard only evaluates SdkTestHost.Radio, so its getter runs before any test
            // body starts.
            _ = SdkTestHost.Radio;
        }

        private static AssetExtendedResponse Sensor(string passkey) => new AssetExtendedResponse
        {
            DeviceID = SmartSensorCommandsTests.Pump,
            SensorTypeKey = SensorTypeKey.Pump,
            AuthenticationPassKey = passkey
        };

        [Fact]
        public async Task AuthenticateAndReadFirmwareVersion()
        {
            var (callback, recorder) = Recorder.Of<Contract.ReadFirmwareVersion.ICallback>();
            var job = DependencyManager.ResolveKeyed<Contract.ReadFirmwareVersion.ISdkJob>(SensorTypeKey.Pump);

            await job.ExecuteAsync(new Contract.ReadFirmwareVersion.Parameter { WithoutAsset = Sensor("1234") }, callback);

            // OnEnd carries success, no message and the firmware version the simulated pump
            // reports.
            Assert.Equal(new object[] { true, null, "2.5.1" }, recorder.Args("OnEnd"));
        }

        [Fact]
        public async Task WrongPasskeyGoesToTheAuthErrorAndEndsWithoutEndEvent()
        {
            var (callback, recorder) = Recorder.Of<Contract.Authenticate.ICallback>();
            var job = DependencyManager.ResolveKeyed<Contract.Authenticate.ISdkJob>(SensorTypeKey.Pump);

            await job.ExecuteAsync(new Contract.Authenticate.Parameter { WithoutAsset = Sensor(null), Passkey = "9" }, callback);

            // A wrong passkey raises OnAuthError, and the job returns without ever calling
            // OnJobEnd. A caller therefore cannot rely on OnJobEnd alone to learn that this job
            // has finished.
            Assert.True(recorder.Has("OnAuthError"));
            Assert.False(recorder.Has("OnJobEnd"));
        }

        [Fact]
        public async Task SetSynchronizationReportsTheMasterMotor()
        {
            var (callback, recorder) = Recorder.Of<Contract.SetSynchronization.ICallback>();
            var job = DependencyManager.ResolveKeyed<Contract.SetSynchronization.ISdkJob>(SensorTypeKey.Pump);

            await job.ExecuteAsync(new Contract.SetSynchronization.Parameter { Asset = Sensor("1234"), Enable = true, MasterSensorMAC = "C0:4B:00:00:00:03", MasterSensorIdentifier = "10150003", ShowPopups = false }, callback);

            var args = recorder.Args("OnJobEnd");
            Assert.True((bool)args[0], (string)args[1]);
            // The result's synchronization features must hold the master identifier passed in,
            // under the key MasterMotorSensorIdentifier. Single fails if that key is missing or
            // appears more than once.
            var features = ((Contract.SetSynchronization.Result)args[2]).SynchronizationFeature.Features;
            Assert.Equal("10150003", features.Single(f => f.FeatureKey == "MasterMotorSensorIdentifier").FeatureValue);
        }
    }
}
