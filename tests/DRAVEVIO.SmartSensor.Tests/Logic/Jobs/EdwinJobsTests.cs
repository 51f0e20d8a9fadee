/*
 * Runs the Edwin job contracts and Edwin firmware utilities against the Edwin radio device. The
 * tests check authentication with a good and a bad passkey, how sensor values depend on stored
 * firmware details, the nameplate write-back done when the operating mode changes, the clock
 * write, and the firmware clear flags. Frames are matched by BLE characteristic GUID rather than
 * by a leading request byte, through LastWritten.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Tests.Sdk;
using Xunit;
using Contract = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Tests.Logic.Jobs
{
    /// <summary>
    /// Edwin jobs, resolved by key as the use cases do, against the simulated Edwin sensor.
    /// </summary>
    [Collection(SdkTestHost.Name)]
    public class EdwinJobsTests
    {
        /// <summary>
        /// Device id of the Edwin device; internal so other tests can reach the same device.
        /// </summary>
        internal const string Edwin = "30350001";
        /// <summary>
        /// Characteristic the clock write goes to; LastWritten filters frames by it.
        /// </summary>
        private static readonly Guid Time = Guid.Parse("E0D10005-7B6E-4A5C-9D1E-2F3A4B5C6D7E");
        /// <summary>
        /// Characteristic the nameplate frame is written to.
        /// </summary>
        private static readonly Guid Nameplate = Guid.Parse("E0D10006-7B6E-4A5C-9D1E-2F3A4B5C6D7E");

        public EdwinJobsTests()
        {
            HostedApp.Start();
            _ = SdkTestHost.Radio;
        }

        /// <summary>
        /// The key defaults to Edwin but can be swapped so another profile's job runs against the
        /// same device; the passkey "1234" and firmware "4.1.0" feed the tests below.
        /// </summary>
        private static AssetExtendedResponse Sensor(SensorTypeKey key = null) =>
            new AssetExtendedResponse { DeviceID = Edwin, SensorTypeKey = key ?? SensorTypeKey.Edwin, AuthenticationPassKey = "1234", FirmwareVersion = "4.1.0" };

        /// <summary>
        /// Single requires exactly one Edwin device, and Last throws if nothing was written to that
        /// characteristic.
        /// </summary>
        private static byte[] LastWritten(Guid characteristic) => SdkTestHost.Radio.Devices.Single(d => d.Name == Edwin).Written.Last(w => w.Characteristic == characteristic).Data;

        [Fact]
        public async Task AuthenticateWithTheGivenPasskey()
        {
            var (callback, recorder) = Recorder.Of<Contract.Authenticate.ICallback>();
            var job = DependencyManager.ResolveKeyed<Contract.Authenticate.ISdkJob>(SensorTypeKey.Edwin);

            // The passkey given equals the one on the asset, so authentication is expected to
            // succeed.
            await job.ExecuteAsync(new Contract.Authenticate.Parameter { WithoutAsset = Sensor(), Passkey = "1234", ShowPopups = false }, callback);

            Assert.Equal(true, recorder.Args("OnJobEnd")[0]);
        }

        [Fact]
        public async Task RefusedPasskeyGoesToTheAuthErrorAndEndsWithoutEndEvent()
        {
            var (callback, recorder) = Recorder.Of<Contract.Authenticate.ICallback>();
            var job = DependencyManager.ResolveKeyed<Contract.Authenticate.ISdkJob>(SensorTypeKey.Edwin);

            // "0000" differs from the device's "1234", which sends the job to OnAuthError.
            await job.ExecuteAsync(new Contract.Authenticate.Parameter { WithoutAsset = Sensor(), Passkey = "0000", ShowPopups = false }, callback);

            Assert.True(recorder.Has("OnAuthError"));
            // A refused passkey must not also raise OnJobEnd, so a caller sees only one of the two
            // outcomes.
            Assert.False(recorder.Has("OnJobEnd"));
        }

        [Fact]
        public async Task ReadSensorValuesMapsTheSettingsWhenTheFirmwareCanReadThem()
        {
            // Stores firmware details for version 4.1.0, matching Sensor(), with
            // EnableWriteSensorConfig turned on; the job reads this repository to decide whether
            // settings can be read.
            await DependencyManager.Resolve<FirmwareDetailsRepository>().PutAsync(new FirmwareDetailsResponse
            {
                FirmwareID = 3035, SensorType = SensorType.Edwin, FirmwareVersion = "4.1.0",
                SensorFeatures = new List<FirmwareSensorFeatureResponse> { new FirmwareSensorFeatureResponse { FeatureTypeKey = "EnableWriteSensorConfig", IsEnabled = true } }
            });
            var (callback, recorder) = Recorder.Of<Contract.ReadSensorValues.ICallback>();
            var job = DependencyManager.ResolveKeyed<Contract.ReadSensorValues.ISdkJob>(SensorTypeKey.Edwin);

            await job.ExecuteAsync(new Contract.ReadSensorValues.Parameter { WithoutAsset = Sensor(), ShowPopups = false }, callback);

            var args = recorder.Args("OnJobEnd");
            Assert.True((bool)args[0], (string)args[1]);
            var features = ((Contract.ReadSensorValues.Result)args[2]).SensorFeatures.Features;
            // With the feature enabled, the raw data feature is reported as "1".
            Assert.Equal("1", features.Single(f => f.FeatureKey == "3AxisVibrationRawData").FeatureValue);
            Assert.Equal("0", features.Single(f => f.FeatureKey == "SetCommissioningSettings").FeatureValue);
        }

        [Fact]
        public async Task DeepSleepWritesBackTheNameplateReadWithTheModeSet()
        {
            var (callback, recorder) = Recorder.Of<Contract.ChangeOperatingMode.ICallback>();
            var job = DependencyManager.ResolveKeyed<Contract.ChangeOperatingMode.ISdkJob>(SensorTypeKey.Edwin);

            await job.ExecuteAsync(new Contract.ChangeOperatingMode.Parameter { WithoutAsset = Sensor(), OperatingMode = OperatingMode.DeepSleepMode, ShowPopups = false }, callback);

            Assert.Equal(true, recorder.Args("OnJobEnd")[0]);
            // Changing the operating mode writes a nameplate frame, which is checked here.
            var written = LastWritten(Nameplate);
            // The first seven bytes must still hold the part number read from the sensor, so the
            // mode change keeps the existing nameplate.
            Assert.Equal("6205-2Z", System.Text.Encoding.ASCII.GetString(written, 0, 7));
            // Skip(32) must yield exactly these three bytes, so the frame is 35 bytes long and
            // ends with 0xDC, 0x05, 1.
            Assert.Equal(new byte[] { 0xDC, 0x05, 1 }, written.Skip(32));
        }

        [Fact]
        public async Task WriteTimeSetsTheClockToNow()
        {
            var (callback, recorder) = Recorder.Of<Contract.WriteTime.ICallback>();
            // The Gearing profile's job runs against the Edwin device, with the asset keyed
            // Gearing to match.
            var job = DependencyManager.ResolveKeyed<Contract.WriteTime.ISdkJob>(SensorTypeKey.Gearing);

            await job.ExecuteAsync(new Contract.WriteTime.Parameter { WithoutAsset = Sensor(SensorTypeKey.Gearing), ShowPopups = false }, callback);

            Assert.Equal(true, recorder.Args("OnJobEnd")[0]);
            // The first four bytes written to the Time characteristic are read as a uint32 in the
            // machine's byte order and must fall within 60 seconds before now.
            Assert.InRange(DateTimeOffset.UtcNow.ToUnixTimeSeconds() - BitConverter.ToUInt32(LastWritten(Time)), 0, 60);
        }

        [Fact]
        public void FirmwareUpdateClearsFlashOnlyWhenTheDetailsSaySo()
        {
            // The utility is resolved by key like the jobs; it needs no device.
            var utils = DependencyManager.ResolveKeyed<ISensorFirmwareUtils>(SensorTypeKey.Edwin);
            // ClearFlashData with value "1" is the only property, so any extra flag has to come
            // from this one entry.
            var details = new FirmwareDetailsResponse { FirmwareProperties = new List<FirmwarePropertyResponse> { new FirmwarePropertyResponse { PropertyType = FirmwarePropertyType.ClearFlashData, PropertyValue = "1" } } };

            // Time is always returned; FlashData is added only when the details ask for it.
            Assert.Equal(new[] { FirmwareUpdateClearFlag.Time, FirmwareUpdateClearFlag.FlashData }, utils.GetFirmwareUpdateClearFlags(null, details));
            // Empty details, with no properties at all, still give Time alone.
            Assert.Equal(new[] { FirmwareUpdateClearFlag.Time }, utils.GetFirmwareUpdateClearFlags(null, new FirmwareDetailsResponse()));
        }
    }
}
