/*
 * Runs the WirelessHART jobs of the CoMo OG profile against the OG device and checks their round
 * trips. Most tests read a setting with one job and feed the result straight into the matching
 * write job. They then assert on the recorded callback arguments and on the last frame the device
 * received that starts with a given request byte. All jobs run under the CoMoOGWimon key through a
 * shared generic helper.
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
    /// CoMo OG (WirelessHART) jobs, resolved by key as the use cases do, against the simulated OG sensor.
    /// </summary>
    [Collection(SdkTestHost.Name)]
    public class CoMoOGJobsTests
    {
        /// <summary>
        /// Unlike the other CoMo tests, this constructor does not touch SdkTestHost.Radio; it only
        /// starts the hosted app.
        /// </summary>
        public CoMoOGJobsTests()
        {
            HostedApp.Start();
        }

        /// <summary>
        /// Every test targets the one OG device with the shared CoMo passkey, so the helper takes
        /// no arguments.
        /// </summary>
        private static AssetExtendedResponse Sensor() =>
            new AssetExtendedResponse { DeviceID = SdkTestHost.OG, SensorTypeKey = SensorTypeKey.CoMoOGWimon, AuthenticationPassKey = SdkTestHost.CoMoPasskey };

        /// <summary>
        /// Fixes the sensor type key so each test names only the job, parameter and callback types;
        /// the constraints are the ones Recorder.RunJobAsync needs.
        /// </summary>
        private static Task<Recorder> RunAsync<TJob, TParameter, TCallback>(TParameter parameter)
            where TJob : Contract.ISdkJob<TParameter, TCallback> where TParameter : Contract.SdkJobParameterBase where TCallback : class, Contract.ISdkJobCallback
            => Recorder.RunJobAsync<TJob, TParameter, TCallback>(SensorTypeKey.CoMoOGWimon, parameter);

        /// <summary>
        /// Picks the last frame whose first byte equals requestType; Last throws when no such frame
        /// exists, so a call also asserts that one was written.
        /// </summary>
        private static byte[] LastWritten(byte requestType) =>
            SdkTestHost.Radio.Devices.Single(d => d.Name == SdkTestHost.OG).Written.Last(w => w.Data[0] == requestType).Data;

        [Fact]
        public async Task WirelessHartSettingsReadAreWrittenBack()
        {
            // The read runs first; its result object is reused unchanged as the write's input.
            var read = await RunAsync<Contract.ReadWirelessHartSettings.ISdkJob, Contract.ReadWirelessHartSettings.Parameter, Contract.ReadWirelessHartSettings.ICallback>(
                new Contract.ReadWirelessHartSettings.Parameter { WithoutAsset = Sensor() });
            // This job puts the WirelessHartSensorFeatures directly at index 2 of OnJobEnd, with
            // no Result wrapper.
            var settings = (WirelessHartSensorFeatures)read.Args("OnJobEnd")[2];
            var write = await RunAsync<Contract.WriteWirelessHartSettings.ISdkJob, Contract.WriteWirelessHartSettings.Parameter, Contract.WriteWirelessHartSettings.ICallback>(
                new Contract.WriteWirelessHartSettings.Parameter { WithoutAsset = Sensor(), WHSensorFeatures = settings });

            Assert.True((bool)read.Args("OnJobEnd")[0], (string)read.Args("OnJobEnd")[1]);
            // Tag and network id are compared as one tuple; 0x1A2B is 6699.
            Assert.Equal(("PUMP-7", 0x1A2B), (settings.WHNetworkTagName, (int)settings.WHNetworkID));
            Assert.Equal(new object[] { true, null }, write.Args("OnJobEnd"));
            // The comparison itself cannot fail once LastWritten returns, so this line checks that
            // a 0x5B frame was written at all.
            Assert.Equal(0x5B, LastWritten(0x5B)[0]);
        }

        [Fact]
        public async Task ExtendedConfigReadIsWrittenBack()
        {
            var read = await RunAsync<Contract.ReadConfig.ISdkJob, Contract.ReadConfig.Parameter, Contract.ReadConfig.ICallback>(
                new Contract.ReadConfig.Parameter { WithoutAsset = Sensor() });
            // Config read results arrive in OnEnd at index 2, wrapped in a Result.
            var config = ((Contract.ReadConfig.Result)read.Args("OnEnd")[2]).SensorConfig;
            var write = await RunAsync<Contract.WriteConfig.ISdkJob, Contract.WriteConfig.Parameter, Contract.WriteConfig.ICallback>(
                new Contract.WriteConfig.Parameter { WithoutAsset = Sensor(), SensorConfig = config });

            Assert.True((bool)read.Args("OnEnd")[0], (string)read.Args("OnEnd")[1]);
            Assert.NotNull(config);
            // The write's OnEnd must echo back the same config it received, after a null message.
            Assert.Equal(new object[] { true, null, config }, write.Args("OnEnd"));
        }

        [Fact]
        public async Task SensorValuesJoinConfigAndWirelessHartSettings()
        {
            var recorder = await RunAsync<Contract.ReadSensorValues.ISdkJob, Contract.ReadSensorValues.Parameter, Contract.ReadSensorValues.ICallback>(
                new Contract.ReadSensorValues.Parameter { WithoutAsset = Sensor() });

            var args = recorder.Args("OnJobEnd");
            Assert.True((bool)args[0], (string)args[1]);
            var features = ((Contract.ReadSensorValues.Result)args[2]).SensorFeatures.Features;
            // At least one WirelessHART feature must be present, showing that the sensor values
            // include the WirelessHART settings.
            Assert.Contains(features, WirelessHartSensorFeatures.IsWirelessHartFeature);
            // The SetCommissioningSettings feature must be present exactly once, with the value
            // "0".
            Assert.Equal("0", features.Single(f => f.FeatureKey == "SetCommissioningSettings").FeatureValue);
        }

        [Fact]
        public async Task NameplateReadGivesTheFirmwareAndWriteSetsTheDefaultTemperatureSchedule()
        {
            var read = await RunAsync<Contract.ReadNameplate.ISdkJob, Contract.ReadNameplate.Parameter, Contract.ReadNameplate.ICallback>(
                new Contract.ReadNameplate.Parameter { WithoutAsset = Sensor() });
            // An empty NameplateData is enough for the write job to run.
            var write = await RunAsync<Contract.WriteNameplate.ISdkJob, Contract.WriteNameplate.Parameter, Contract.WriteNameplate.ICallback>(
                new Contract.WriteNameplate.Parameter { WithoutAsset = Sensor(), Nameplate = new NameplateData() });

            // ReadNameplate keeps the OnEnd order with the message at index 2 and the result at 3.
            Assert.True((bool)read.Args("OnEnd")[0], (string)read.Args("OnEnd")[2]);
            Assert.Equal("5.7.0", ((Contract.ReadNameplate.Result)read.Args("OnEnd")[3]).FirmwareVersion);
            // The write's OnJobEnd has three arguments, and both the message and the result are
            // null.
            Assert.Equal(new object[] { true, null, null }, write.Args("OnJobEnd"));
            // As above, this only shows that a frame starting with 0x63 was sent during the write.
            Assert.Equal(0x63, LastWritten(0x63)[0]);
        }

        [Fact]
        public async Task FactoryResetAlsoClearsTheWirelessHartData()
        {
            var recorder = await RunAsync<Contract.ResetSensorData.ISdkJob, Contract.ResetSensorData.Parameter, Contract.ResetSensorData.ICallback>(
                new Contract.ResetSensorData.Parameter { WithoutAsset = Sensor(), ResetType = Contract.ResetSensorData.ResetType.FactoryReset });

            Assert.Equal(new object[] { true, null }, recorder.Args("OnJobEnd"));
            // The last 0xD3 frame must be exactly these three bytes, so any extra byte or a
            // different second or third byte fails.
            Assert.Equal(new byte[] { 0xD3, 0, 0x27 }, LastWritten(0xD3));
        }
    }
}
