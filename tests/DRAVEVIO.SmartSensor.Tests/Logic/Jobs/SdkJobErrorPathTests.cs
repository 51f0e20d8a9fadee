/*
 * Runs jobs against a simulated sensor that fails in different ways and checks how each job
 * reports the failure through its callback. Faulty builds an asset for that sensor with a chosen
 * passkey. Text resolves the message the job is expected to report. The dropped-connection test
 * reuses the hand-held measurement start from HandHeldJobsTests, so the radio can cut the link
 * while the job is running.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Tests.Sdk;
using Xunit;
using Contract = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Tests.Logic.Jobs
{
    /// <summary>
    /// How a job ends when the sensor fails it: an error answer, no answer, a dropped connection.
    /// A wrong passkey is in SmartSensorJobsTests.
    /// </summary>
    [Collection(SdkTestHost.Name)]
    public class SdkJobErrorPathTests
    {
        public SdkJobErrorPathTests()
        {
            HostedApp.Start();
        }

        /// <summary>
        /// Resolves the expected text through ILocalization, so the comparison follows whatever
        /// string the key maps to instead of a literal.
        /// </summary>
        private static string Text(string key) => DependencyManager.Resolve<ILocalization>().GetString(key);

        private static AssetExtendedResponse Faulty(string passkey) =>
            new AssetExtendedResponse { DeviceID = SdkTestHost.Faulty, SensorTypeKey = SensorTypeKey.CoMoBaseGeneric, AuthenticationPassKey = passkey };

        [Fact]
        public async Task DeviceErrorEndsTheJobWithItsMessage()
        {
            var (callback, recorder) = Recorder.Of<Contract.ReadConfig.ICallback>();

            await DependencyManager.ResolveKeyed<Contract.ReadConfig.ISdkJob>(SensorTypeKey.CoMoBaseGeneric)
                .ExecuteAsync(new Contract.ReadConfig.Parameter { WithoutAsset = Faulty("1234"), ShowPopups = false }, callback);

            var args = recorder.Args("OnEnd");
            // The tuple checks the flag and the message together. The result is still delivered,
            // but its SensorConfig is null.
            Assert.Equal((false, Text("Text_CommunicatingError")), ((bool)args[0], (string)args[1]));
            Assert.Null(((Contract.ReadConfig.Result)args[2]).SensorConfig);
        }

        [Fact]
        public async Task UnansweredRequestEndsTheJobAsACommunicationError()
        {
            var (callback, recorder) = Recorder.Of<Contract.Authenticate.ICallback>();
            // DefaultTimeout is static and shared. It is shortened so the unanswered request fails
            // after 300 ms, and it is restored in finally so later tests keep the normal value
            // even if the job throws.
            var defaultTimeout = BluetoothTransporter.DefaultTimeout;
            BluetoothTransporter.DefaultTimeout = TimeSpan.FromMilliseconds(300);
            try
            {
                await DependencyManager.ResolveKeyed<Contract.Authenticate.ISdkJob>(SensorTypeKey.CoMoBaseGeneric)
                    .ExecuteAsync(new Contract.Authenticate.Parameter { WithoutAsset = Faulty(null), Passkey = "9", ShowPopups = false }, callback);
            }
            finally
            {
                BluetoothTransporter.DefaultTimeout = defaultTimeout;
            }

            // An unanswered request ends through OnJobEnd with the generic communication error
            // message.
            Assert.Equal(new object[] { false, Text("Text_CommunicatingError") }, recorder.Args("OnJobEnd"));
        }

        [Fact]
        public async Task DroppedConnectionEndsTheJobAsDisconnected()
        {
            var (job, run, recorder) = await HandHeldJobsTests.StartMeasurementAsync();
            // Cuts the link to the hand-held device while the measurement started above is still
            // running.
            await SdkTestHost.Radio.DropAsync(SdkTestHost.Radio.Devices.Single(d => d.Name == HandHeldJobsTests.HandHeld));
            HostedApp.WaitFor(() => recorder.Has("OnJobEnd"));
            // The measurement's next step then fails to reach the sensor, which ends the command.
            job.GoNextState();
            await run;

            var args = recorder.Args("OnJobEnd");
            // A dropped link is reported with the disconnection text, not the communication error
            // text.
            Assert.Equal((false, Text("Text_SensorDisconnected")), ((bool)args[0], (string)args[1]));
        }
    }
}
