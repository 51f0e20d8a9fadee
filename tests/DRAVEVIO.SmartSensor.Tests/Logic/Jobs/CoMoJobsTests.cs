using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Tests.Sdk;
using Xunit;
using Contract = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Tests.Logic.Jobs
{
    /// <summary>
    /// CoMo jobs of each profile, resolved by key as the use cases do, against the simulated CoMo sensors.
    /// </summary>
    [Collection(SdkTestHost.Name)]
    public class CoMoJobsTests
    {
        public CoMoJobsTests()
        {
            HostedApp.Start();
            _ = SdkTestHost.Radio;
        }

        private static AssetExtendedResponse Sensor(string id, SensorTypeKey key) =>
            new AssetExtendedResponse { DeviceID = id, SensorTypeKey = key, AuthenticationPassKey = "1234" };

        [Fact]
        public async Task GenericReadSensorValuesAfterResetReportsTheStandardMode()
        {
            var (callback, recorder) = Recorder.Of<Contract.ReadSensorValues.ICallback>();
            var job = DependencyManager.ResolveKeyed<Contract.ReadSensorValues.ISdkJob>(SensorTypeKey.CoMoBaseGeneric);

            await job.ExecuteAsync(new Contract.ReadSensorValues.Parameter { WithoutAsset = Sensor(SdkTestHost.Generic, SensorTypeKey.CoMoBaseGeneric), IsSensorReset = true, ShowPopups = false }, callback);

            var args = recorder.Args("OnJobEnd");
            Assert.True((bool)args[0], (string)args[1]);
            var features = ((Contract.ReadSensorValues.Result)args[2]).SensorFeatures.Features;
            Assert.Equal("0", features.Single(f => f.FeatureKey == "OperatingMode").FeatureValue);
        }

        [Fact]
        public async Task GenericChangeOperatingMode()
        {
            var (callback, recorder) = Recorder.Of<Contract.ChangeOperatingMode.ICallback>();
            var job = DependencyManager.ResolveKeyed<Contract.ChangeOperatingMode.ISdkJob>(SensorTypeKey.CoMoLightGeneric);

            await job.ExecuteAsync(new Contract.ChangeOperatingMode.Parameter { WithoutAsset = Sensor(SdkTestHost.Generic, SensorTypeKey.CoMoLightGeneric), OperatingMode = OperatingMode.FlightMode, ShowPopups = false }, callback);

            Assert.Equal(true, recorder.Args("OnJobEnd")[0]);
        }

        [Fact]
        public async Task MotorReadNameplate()
        {
            var (callback, recorder) = Recorder.Of<Contract.ReadNameplate.ICallback>();
            var job = DependencyManager.ResolveKeyed<Contract.ReadNameplate.ISdkJob>(SensorTypeKey.CoMoBaseMotor);

            await job.ExecuteAsync(new Contract.ReadNameplate.Parameter { WithoutAsset = Sensor("10150003", SensorTypeKey.CoMoBaseMotor), ShowPopups = false }, callback);

            var args = recorder.Args("OnEnd");
            Assert.True((bool)args[0], (string)args[2]);
            Assert.NotNull(((Contract.ReadNameplate.Result)args[3]).Nameplate);
        }

        [Fact]
        public async Task PumpReadSensorValues()
        {
            var (callback, recorder) = Recorder.Of<Contract.ReadSensorValues.ICallback>();
            var job = DependencyManager.ResolveKeyed<Contract.ReadSensorValues.ISdkJob>(SensorTypeKey.CoMoBasePump);

            await job.ExecuteAsync(new Contract.ReadSensorValues.Parameter { WithoutAsset = Sensor("10150004", SensorTypeKey.CoMoBasePump), ShowPopups = false }, callback);

            var args = recorder.Args("OnJobEnd");
            Assert.True((bool)args[0], (string)args[1]);
            Assert.Contains(((Contract.ReadSensorValues.Result)args[2]).SensorFeatures.Features, f => f.FeatureKey == "SetCommissioningSettings");
        }
    }
}
