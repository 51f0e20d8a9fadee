/*
 * Runs HandHeld jobs against the handheld device, including the advanced measurement that stops
 * midway for user input. StartMeasurementAsync starts that job without awaiting it and polls the
 * recorder until the device reports its battery, then hands back the job, its running task and the
 * recorder. The caller moves the job on with GoNextState and then awaits the task. Other tests
 * check the nameplate round trip and the disconnect command by the leading bytes of the device's
 * written frames.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Tests.Sdk;
using Xunit;
using Contract = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Tests.Logic.Jobs
{
    /// <summary>
    /// HandHeld jobs, resolved by key as the use cases do, against the simulated handheld device.
    /// </summary>
    [Collection(SdkTestHost.Name)]
    public class HandHeldJobsTests
    {
        /// <summary>
        /// Device id of the handheld; public along with Sensor and StartMeasurementAsync so other
        /// tests can reuse them.
        /// </summary>
        public const string HandHeld = "10150010";

        public HandHeldJobsTests()
        {
            HostedApp.Start();
        }

        /// <summary>
        /// AssetID 7 is set because the measurement job runs with a full Asset, unlike the
        /// WithoutAsset jobs.
        /// </summary>
        public static AssetExtendedResponse Sensor() => new AssetExtendedResponse { DeviceID = HandHeld, SensorTypeKey = SensorTypeKey.HandHeld, AssetID = 7 };

        /// <summary>
        /// Starts an inspection measurement and waits until the device reports its battery, the
        /// point at which it waits for the user's next step.
        /// </summary>
        public static async Task<(Contract.AdvancedMeasurement.ISdkJob Job, Task Run, Recorder Recorder)> StartMeasurementAsync()
        {
            var (callback, recorder) = Recorder.Of<Contract.AdvancedMeasurement.ICallback>();
            var job = DependencyManager.ResolveKeyed<Contract.AdvancedMeasurement.ISdkJob>(SensorTypeKey.HandHeld);
            // The task is kept, not awaited, because the job waits for GoNextState and awaiting
            // here would block.
            var run = job.ExecuteAsync(new Contract.AdvancedMeasurement.Parameter { Asset = Sensor(), ShowPopups = false }, callback);
            // Polls every 20 ms and stops at the first of three cases: battery read recorded, job
            // finished early, or HostedApp.Limit reached. A timeout returns normally and leaves
            // the failure to the caller's asserts.
            for (var watch = System.Diagnostics.Stopwatch.StartNew(); watch.Elapsed < HostedApp.Limit && !recorder.Has("OnBatteryPercentageRead") && !run.IsCompleted;)
                await Task.Delay(20);
            return (job, run, recorder);
        }

        [Fact]
        public async Task AdvancedMeasurementGoesOnWhenAskedAndReturnsMeasurementsWithRawData()
        {
            var (job, run, recorder) = await StartMeasurementAsync();
            // Releases the paused job; it must come after StartMeasurementAsync so the job is
            // already waiting.
            job.GoNextState();
            await run;

            var args = recorder.Args("OnJobEnd");
            Assert.True((bool)args[0], (string)args[1]);
            var result = (Contract.AdvancedMeasurement.Result)args[2];
            Assert.NotNull(result.MeasurementData);
            Assert.NotNull(result.RawDataRequest);
            // The battery value is recorded as a byte, so the expected 90 is cast to compare
            // equal.
            Assert.Equal((byte)90, recorder.Args("OnBatteryPercentageRead")[0]);
        }

        [Fact]
        public async Task NameplateReadIsWrittenBackWithTheClock()
        {
            var (readCallback, read) = Recorder.Of<Contract.ReadNameplate.ICallback>();
            var (writeCallback, write) = Recorder.Of<Contract.WriteNameplate.ICallback>();

            await DependencyManager.ResolveKeyed<Contract.ReadNameplate.ISdkJob>(SensorTypeKey.HandHeld)
                .ExecuteAsync(new Contract.ReadNameplate.Parameter { WithoutAsset = Sensor(), ShowPopups = false }, readCallback);
            // The read's result feeds the write unchanged.
            var nameplate = ((Contract.ReadNameplate.Result)read.Args("OnEnd")[3]).Nameplate;
            await DependencyManager.ResolveKeyed<Contract.WriteNameplate.ISdkJob>(SensorTypeKey.HandHeld)
                .ExecuteAsync(new Contract.WriteNameplate.Parameter { WithoutAsset = Sensor(), Nameplate = nameplate, ShowPopups = false }, writeCallback);

            Assert.True((bool)read.Args("OnEnd")[0], (string)read.Args("OnEnd")[2]);
            Assert.NotEmpty(nameplate);
            Assert.Equal(new object[] { true, null, null }, write.Args("OnJobEnd"));
            var written = SdkTestHost.Radio.Devices.Single(d => d.Name == HandHeld).Written.Select(w => w.Data[0]).ToList();
            // The last two frames must start with 0x17 and then 0x23, in that order.
            Assert.Equal(new byte[] { 0x17, 0x23 }, written.Skip(written.Count - 2));
        }

        [Fact]
        public async Task DisconnectTurnsTheDeviceOff()
        {
            var (callback, recorder) = Recorder.Of<Contract.Disconnect.ICallback>();

            await DependencyManager.ResolveKeyed<Contract.Disconnect.ISdkJob>(SensorTypeKey.HandHeld)
                .ExecuteAsync(new Contract.Disconnect.Parameter { WithoutAsset = Sensor(), ShowPopups = false }, callback);

            Assert.Equal(new object[] { true, null }, recorder.Args("OnJobEnd"));
            // Disconnecting must end with a frame starting with 0x33 as the device's last write.
            Assert.Equal(0x33, SdkTestHost.Radio.Devices.Single(d => d.Name == HandHeld).Written.Last().Data[0]);
        }
    }
}
