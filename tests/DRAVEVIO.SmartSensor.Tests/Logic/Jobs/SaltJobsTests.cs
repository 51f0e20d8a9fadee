/*
 * Runs each lubricator job type, keyed by SensorTypeKey.SALTStar, against the simulated lubricator
 * on the test radio. Each test checks the callbacks the job raised and, where it matters, the raw
 * frames the simulated device received. Sensor() builds the asset for every job. RunAsync fixes
 * the key, so a test names only the job's contract types. Written() turns everything sent to the
 * device into text, so frames can be compared as strings. Written() returns every frame the device
 * has received, so the assertions pick the last matching frames instead of the whole list.
 */
using System.Linq;
using System.Text;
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
    /// SALT lubricator jobs, resolved by key as the use cases do, against the simulated lubricator.
    /// </summary>
    [Collection(SdkTestHost.Name)]
    public class SaltJobsTests
    {
        private const string Salt = "SALT302500000001";

        public SaltJobsTests()
        {
            HostedApp.Start();
        }

        /// <summary>
        /// Returns a new asset on each call, so a job that changes its asset cannot affect a later
        /// job in the same test.
        /// </summary>
        private static AssetExtendedResponse Sensor() =>
            new AssetExtendedResponse { DeviceID = Salt, SensorTypeKey = SensorTypeKey.SALTStar, AuthenticationPassKey = "1234" };

        /// <summary>
        /// The constraints tie the parameter and callback types to the job's contract, so a
        /// mismatched set of types does not compile. The sensor type key is always SALTStar.
        /// </summary>
        private static Task<Recorder> RunAsync<TJob, TParameter, TCallback>(TParameter parameter)
            where TJob : Contract.ISdkJob<TParameter, TCallback> where TParameter : Contract.SdkJobParameterBase where TCallback : class, Contract.ISdkJobCallback
            => Recorder.RunJobAsync<TJob, TParameter, TCallback>(SensorTypeKey.SALTStar, parameter);

        /// <summary>
        /// Single throws unless exactly one radio device has this name. Latin-1 maps each byte to
        /// exactly one character, so each written payload becomes a string of the same length with
        /// no byte lost.
        /// </summary>
        private static string[] Written() => SdkTestHost.Radio.Devices.Single(d => d.Name == "perma").Written.Select(w => Encoding.Latin1.GetString(w.Data)).ToArray();

        [Fact]
        public async Task AuthenticateAndReadFirmwareVersion()
        {
            var authenticate = await RunAsync<Contract.Authenticate.ISdkJob, Contract.Authenticate.Parameter, Contract.Authenticate.ICallback>(
                new Contract.Authenticate.Parameter { WithoutAsset = Sensor(), Passkey = "1234" });
            var firmware = await RunAsync<Contract.ReadFirmwareVersion.ISdkJob, Contract.ReadFirmwareVersion.Parameter, Contract.ReadFirmwareVersion.ICallback>(
                new Contract.ReadFirmwareVersion.Parameter { WithoutAsset = Sensor() });

            // Authentication ends through OnJobEnd with success and a null message. The firmware
            // read ends through OnEnd with success, a null message and the version the simulator
            // reports.
            Assert.Equal(new object[] { true, null }, authenticate.Args("OnJobEnd"));
            Assert.Equal(new object[] { true, null, "1.4.2" }, firmware.Args("OnEnd"));
        }

        [Fact]
        public async Task NameplateReadIsWrittenBackAndTheSensorResetToItsDefaultPinAndTurnedOn()
        {
            var read = await RunAsync<Contract.ReadNameplate.ISdkJob, Contract.ReadNameplate.Parameter, Contract.ReadNameplate.ICallback>(
                new Contract.ReadNameplate.Parameter { WithoutAsset = Sensor() });
            // OnEnd's fourth argument holds the result. The third is the message, which the check
            // below uses as its assertion text.
            var result = (Contract.ReadNameplate.Result)read.Args("OnEnd")[3];
            // The nameplate just read is written back unchanged, so the frames checked below come
            // from a write of the sensor's own values.
            var write = await RunAsync<Contract.WriteNameplate.ISdkJob, Contract.WriteNameplate.Parameter, Contract.WriteNameplate.ICallback>(
                new Contract.WriteNameplate.Parameter { WithoutAsset = Sensor(), Nameplate = result.Nameplate });

            Assert.True((bool)read.Args("OnEnd")[0], (string)read.Args("OnEnd")[2]);
            Assert.Equal("1.4.2", result.FirmwareVersion);
            Assert.Equal(new object[] { true, null, null }, write.Args("OnJobEnd"));
            // Of all frames that start with Hello, the last two must be exactly these two, in this
            // order. TakeLast keeps frames sent by the read or by earlier jobs out of the
            // comparison.
            Assert.Equal(new[] { "Helloperma050000050362646668", "Helloperma0C000000" }, Written().Where(w => w.StartsWith("Hello")).TakeLast(2));
        }

        [Fact]
        public async Task SelfTestGivesItsFeature()
        {
            var recorder = await RunAsync<Contract.SelfTest.ISdkJob, Contract.SelfTest.Parameter, Contract.SelfTest.ICallback>(
                new Contract.SelfTest.Parameter { Asset = Sensor() });

            var args = recorder.Args("OnJobEnd");
            Assert.True((bool)args[0], (string)args[1]);
            Assert.NotNull(((Contract.SelfTest.Result)args[2]).SelfTestFeature);
        }

        [Fact]
        public async Task WritePasswordSetsTheNewPin()
        {
            var recorder = await RunAsync<Contract.WritePassword.ISdkJob, Contract.WritePassword.Parameter, Contract.WritePassword.ICallback>(
                new Contract.WritePassword.Parameter { WithoutAsset = Sensor(), OldPassword = "1234", NewPassword = "4321" });

            Assert.Equal(new object[] { true, null }, recorder.Args("OnJobEnd"));
            // Last picks the newest frame with this prefix, so earlier frames of the same kind do
            // not affect the check.
            Assert.Equal("Helloperma050000050368666462", Written().Last(w => w.StartsWith("Helloperma05")));
        }

        [Fact]
        public async Task PurgeReportsItsPartsUntilFinished()
        {
            var recorder = await RunAsync<Contract.Purge.ISdkJob, Contract.Purge.Parameter, Contract.Purge.ICallback>(
                new Contract.Purge.Parameter { WithoutAsset = Sensor() });

            // Purge ends with success, a false second argument and no message, and exactly one
            // status change is recorded during the run.
            Assert.Equal(new object[] { true, false, null }, recorder.Args("OnJobEnd"));
            Assert.Single(recorder.Calls, c => c.Method == "OnStatusChanged");
        }

        [Fact]
        public async Task RunningSensorIsNotInBootloaderMode()
        {
            var recorder = await RunAsync<Contract.CheckBootloaderMode.ISdkJob, Contract.CheckBootloaderMode.Parameter, Contract.CheckBootloaderMode.ICallback>(
                new Contract.CheckBootloaderMode.Parameter { WithoutAsset = Sensor() });

            // The second argument is false for the running simulator.
            Assert.Equal(new object[] { true, false, null }, recorder.Args("OnJobEnd"));
        }

        [Fact]
        public async Task FirmwareIsStreamedUntilTheSensorEndsTheUpdate()
        {
            var recorder = await RunAsync<Contract.WriteFirmware.ISdkJob, Contract.WriteFirmware.Parameter, Contract.WriteFirmware.ICallback>(
                new Contract.WriteFirmware.Parameter { WithoutAsset = Sensor(), FirmwareContent = Encoding.ASCII.GetBytes("FW01") });
            // Blocks until OnJobEnd has been recorded, because the assertions below read its
            // arguments and the progress calls made before it.
            HostedApp.WaitFor(() => recorder.Has("OnJobEnd"));

            Assert.Equal(new object[] { true, null }, recorder.Args("OnJobEnd"));
            // The recorded progress call must carry 100 as its first argument.
            Assert.Equal(100, recorder.Args("OnJobFirmwareUpdateProgress")[0]);
            // Assert.Contains compares whole elements, so the four firmware bytes must have
            // arrived as one complete frame, not merely inside a larger one.
            Assert.Contains("FW01", Written());
        }
    }
}
