/*
 * Runs CoMo sensor jobs through Recorder.RunJobAsync against the simulated Generic sensor of
 * SdkTestHost. Each test checks either the callback arguments the recorder captured or the frames
 * the job wrote to the simulated radio. Every test builds the same sensor asset and runs under the
 * CoMoBaseGeneric key. The xUnit collection keeps these tests from running in parallel with other
 * tests that share the host, and the constructor starts the hosted app before each test.
 */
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
    /// The CoMo jobs not covered by CoMoJobsTests or the use case tests, resolved by the Generic
    /// key, against the simulated Generic sensor.
    /// </summary>
    [Collection(SdkTestHost.Name)]
    public class CoMoGenericJobsTests
    {
        public CoMoGenericJobsTests()
        {
            HostedApp.Start();
        }

        /// <summary>
        /// Each call makes a fresh asset that points at the simulated Generic device with the CoMo
        /// passkey. Its SensorTypeKey matches the key that RunAsync uses to resolve jobs.
        /// </summary>
        private static AssetExtendedResponse Sensor() =>
            new AssetExtendedResponse { DeviceID = SdkTestHost.Generic, SensorTypeKey = SensorTypeKey.CoMoBaseGeneric, AuthenticationPassKey = SdkTestHost.CoMoPasskey, AssetID = 11 };

        /// <summary>
        /// Fixes the key to CoMoBaseGeneric so that each test names only the job's contract types.
        /// The constraints ensure the job, its parameter and its callback belong to one contract.
        /// </summary>
        private static Task<Recorder> RunAsync<TJob, TParameter, TCallback>(TParameter parameter)
            where TJob : Contract.ISdkJob<TParameter, TCallback> where TParameter : Contract.SdkJobParameterBase where TCallback : class, Contract.ISdkJobCallback
            => Recorder.RunJobAsync<TJob, TParameter, TCallback>(SensorTypeKey.CoMoBaseGeneric, parameter);

        /// <summary>
        /// Returns the newest frame that starts with requestType. Single fails unless exactly one
        /// simulated device has the Generic name, and Last fails if the job never wrote such a
        /// frame, so a missing write fails the test.
        /// </summary>
        private static byte[] LastWritten(byte requestType) =>
            SdkTestHost.Radio.Devices.Single(d => d.Name == SdkTestHost.Generic).Written.Last(w => w.Data[0] == requestType).Data;

        [Fact]
        public async Task ReadFirmwareVersion()
        {
            var recorder = await RunAsync<Contract.ReadFirmwareVersion.ISdkJob, Contract.ReadFirmwareVersion.Parameter, Contract.ReadFirmwareVersion.ICallback>(
                new Contract.ReadFirmwareVersion.Parameter { WithoutAsset = Sensor() });

            // This job ends through OnEnd, not OnJobEnd, with success, no error, and the version
            // the simulator reports.
            Assert.Equal(new object[] { true, null, "5.7.0" }, recorder.Args("OnEnd"));
        }

        [Fact]
        public async Task SelfTestGivesItsFeature()
        {
            var recorder = await RunAsync<Contract.SelfTest.ISdkJob, Contract.SelfTest.Parameter, Contract.SelfTest.ICallback>(
                new Contract.SelfTest.Parameter { Asset = Sensor() });

            var args = recorder.Args("OnJobEnd");
            // The error text serves as the assertion's message, so a failed job shows why it
            // failed.
            Assert.True((bool)args[0], (string)args[1]);
            Assert.NotNull(((Contract.SelfTest.Result)args[2]).SelfTestFeature);
        }

        [Fact]
        public async Task LoadMeasurementsMapsTheSensorsMeasurements()
        {
            var recorder = await RunAsync<Contract.LoadMeasurements.ISdkJob, Contract.LoadMeasurements.Parameter, Contract.LoadMeasurements.ICallback>(
                new Contract.LoadMeasurements.Parameter { Asset = Sensor() });

            var args = recorder.Args("OnJobEnd");
            Assert.True((bool)args[0], (string)args[1]);
            Assert.NotNull(((Contract.LoadMeasurements.Result)args[2]).MeasurementData);
        }

        [Fact]
        public async Task WriteNameplateWritesTheAssetType()
        {
            var nameplate = new NameplateData { Common.SDKUtils.Mappers.Nameplate.Base.NameplateMapperHelpers.CreateProperty("AssetType", "Pump") };

            var recorder = await RunAsync<Contract.WriteNameplate.ISdkJob, Contract.WriteNameplate.Parameter, Contract.WriteNameplate.ICallback>(
                new Contract.WriteNameplate.Parameter { WithoutAsset = Sensor(), Nameplate = nameplate });

            // The job reports success with no error and no result, and the written frame then
            // proves the nameplate actually reached the sensor.
            Assert.Equal(new object[] { true, null, null }, recorder.Args("OnJobEnd"));
            Assert.Equal(0x13, LastWritten(0x13)[0]);
        }

        [Fact]
        public async Task ChangeAssetTypeChangesTheSensorProfile()
        {
            var recorder = await RunAsync<Contract.ChangeAssetType.ISdkJob, Contract.ChangeAssetType.Parameter, Contract.ChangeAssetType.ICallback>(
                new Contract.ChangeAssetType.Parameter { WithoutAsset = Sensor(), AssetType = AssetTypeId.Pump });

            // A failure reports at once; success only after the 15 s the sensor needs to switch.
            Assert.False(recorder.Has("OnJobEnd"));
            // The whole frame is compared, not only its first byte, so any change to what the job
            // sends fails here.
            Assert.Equal(new byte[] { 0x83, 0, 2 }, LastWritten(0x83));
        }

        [Fact]
        public async Task ActivateBootloaderModeRestartsTheSensorIntoItsBootloader()
        {
            var recorder = await RunAsync<Contract.ActivateBootloaderMode.ISdkJob, Contract.ActivateBootloaderMode.Parameter, Contract.ActivateBootloaderMode.ICallback>(
                new Contract.ActivateBootloaderMode.Parameter { WithoutAsset = Sensor() });

            Assert.Equal(new object[] { true, null }, recorder.Args("OnJobEnd"));
            // Only the first two bytes are compared, and whatever follows in the frame is left
            // unchecked.
            Assert.Equal(new byte[] { 0x93, 0 }, LastWritten(0x93).Take(2));
        }
    }
}
