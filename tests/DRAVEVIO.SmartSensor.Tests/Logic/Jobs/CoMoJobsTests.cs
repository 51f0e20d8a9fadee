/*
 * Runs the job contracts of several CoMo sensor profiles end to end and checks what they report
 * and what they send to the sensor. Each test resolves a job by its SensorTypeKey, as the use
 * cases do, and runs it with a Recorder-backed callback. It then reads the recorded callback
 * arguments by event name and, where the effect on the sensor matters, the bytes logged on the
 * matching SdkTestHost.Radio device. Every test shares the SdkTestHost collection, so sensor state
 * persists between tests; the passkey test therefore restores the passkey it changes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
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
        /// <summary>
        /// Every test instance starts the hosted app before resolving jobs, since DependencyManager
        /// must be ready before the first ResolveKeyed call.
        /// </summary>
        public CoMoJobsTests()
        {
            HostedApp.Start();
            // The discard keeps only the side effect of the Radio getter, so the radio exists
            // before any job tries to connect.
            _ = SdkTestHost.Radio;
        }

        /// <summary>
        /// Builds the asset a job receives: the device id picks the radio device and the shared
        /// CoMo passkey authenticates against it, so a test can change only the id and profile key.
        /// </summary>
        private static AssetExtendedResponse Sensor(string id, SensorTypeKey key) =>
            new AssetExtendedResponse { DeviceID = id, SensorTypeKey = key, AuthenticationPassKey = SdkTestHost.CoMoPasskey };

        [Fact]
        public async Task GenericReadSensorValuesAfterResetReportsTheStandardMode()
        {
            // Recorder.Of returns a callback that logs every call by method name, plus the
            // recorder used to read those calls back.
            var (callback, recorder) = Recorder.Of<Contract.ReadSensorValues.ICallback>();
            // The key picks the profile's implementation of the contract, so resolving under a
            // different CoMo key would exercise a different job.
            var job = DependencyManager.ResolveKeyed<Contract.ReadSensorValues.ISdkJob>(SensorTypeKey.CoMoBaseGeneric);

            // IsSensorReset is what this test adds over the pump read below; the expected
            // operating mode depends on it.
            await job.ExecuteAsync(new Contract.ReadSensorValues.Parameter { WithoutAsset = Sensor(SdkTestHost.Generic, SensorTypeKey.CoMoBaseGeneric), IsSensorReset = true, ShowPopups = false }, callback);

            // OnJobEnd arguments are read by position: success flag, message, then result.
            var args = recorder.Args("OnJobEnd");
            // Passing the message as the assertion text shows the job's own error when the flag is
            // false.
            Assert.True((bool)args[0], (string)args[1]);
            var features = ((Contract.ReadSensorValues.Result)args[2]).SensorFeatures.Features;
            // Single throws if OperatingMode is missing or appears twice, so this checks both that
            // the feature is present exactly once and its value.
            Assert.Equal("0", features.Single(f => f.FeatureKey == "OperatingMode").FeatureValue);
        }

        [Fact]
        public async Task GenericChangeOperatingMode()
        {
            var (callback, recorder) = Recorder.Of<Contract.ChangeOperatingMode.ICallback>();
            var job = DependencyManager.ResolveKeyed<Contract.ChangeOperatingMode.ISdkJob>(SensorTypeKey.CoMoLightGeneric);

            // The generic device is reached under the CoMoLightGeneric key here, so the key and
            // the device id do not have to match the same profile.
            await job.ExecuteAsync(new Contract.ChangeOperatingMode.Parameter { WithoutAsset = Sensor(SdkTestHost.Generic, SensorTypeKey.CoMoLightGeneric), OperatingMode = OperatingMode.FlightMode, ShowPopups = false }, callback);

            // Only the success flag is checked; the sensor's later state is not read back.
            Assert.Equal(true, recorder.Args("OnJobEnd")[0]);
        }

        [Fact]
        public async Task MotorReadNameplate()
        {
            var (callback, recorder) = Recorder.Of<Contract.ReadNameplate.ICallback>();
            var job = DependencyManager.ResolveKeyed<Contract.ReadNameplate.ISdkJob>(SensorTypeKey.CoMoBaseMotor);

            // This motor device id is written literally, not taken from SdkTestHost.
            await job.ExecuteAsync(new Contract.ReadNameplate.Parameter { WithoutAsset = Sensor("10150003", SensorTypeKey.CoMoBaseMotor), ShowPopups = false }, callback);

            // ReadNameplate reports through OnEnd, where the message is at index 2 and the result
            // at 3, unlike OnJobEnd's order.
            var args = recorder.Args("OnEnd");
            Assert.True((bool)args[0], (string)args[2]);
            Assert.NotNull(((Contract.ReadNameplate.Result)args[3]).Nameplate);
        }

        [Fact]
        public async Task PumpReadSensorValues()
        {
            var (callback, recorder) = Recorder.Of<Contract.ReadSensorValues.ICallback>();
            var job = DependencyManager.ResolveKeyed<Contract.ReadSensorValues.ISdkJob>(SensorTypeKey.CoMoBasePump);

            // No IsSensorReset here, so the job takes its normal read path.
            await job.ExecuteAsync(new Contract.ReadSensorValues.Parameter { WithoutAsset = Sensor("10150004", SensorTypeKey.CoMoBasePump), ShowPopups = false }, callback);

            var args = recorder.Args("OnJobEnd");
            Assert.True((bool)args[0], (string)args[1]);
            // Only the presence of the SetCommissioningSettings feature is checked, not its value.
            Assert.Contains(((Contract.ReadSensorValues.Result)args[2]).SensorFeatures.Features, f => f.FeatureKey == "SetCommissioningSettings");
        }

        /// <summary>
        /// Changes the passkey of the simulated generic CoMo, which keeps the new one.
        /// </summary>
        internal static Task<Recorder> WriteGenericPasskeyAsync(string oldPasskey, string newPasskey) =>
            Recorder.RunJobAsync<Contract.WritePassword.ISdkJob, Contract.WritePassword.Parameter, Contract.WritePassword.ICallback>(SensorTypeKey.CoMoBaseGeneric,
                new Contract.WritePassword.Parameter { WithoutAsset = Sensor(SdkTestHost.Generic, SensorTypeKey.CoMoBaseGeneric), OldPassword = oldPasskey, NewPassword = newPasskey });

        [Fact]
        public async Task GenericWritePasswordResetsTheSensorToTheNewPasskey()
        {
            // The write goes from the shared passkey to the new one; the helper builds the asset
            // with the shared passkey.
            var recorder = await WriteGenericPasskeyAsync(SdkTestHost.CoMoPasskey, "87654321");

            // A successful end carries a null message, so the whole argument array is compared at
            // once.
            Assert.Equal(new object[] { true, null }, recorder.Args("OnJobEnd"));
            // The last frame the generic device received is compared as a hex string with the
            // expected frame, which checks the exact bytes the job sent.
            Assert.Equal("23015E8667A439C68F5145DD2FCBECF02209", SdkTestHost.Radio.Devices.Single(d => d.Name == SdkTestHost.Generic).Written.Last().Data.ByteArrayToString());
            // The sensor takes the new passkey, and the old one back for the other tests.
            Assert.Equal(new object[] { true, null }, (await WriteGenericPasskeyAsync("87654321", SdkTestHost.CoMoPasskey)).Args("OnJobEnd"));
        }

        [Fact]
        public async Task GenericReadBatteryModeGivesItsFeature()
        {
            // RunJobAsync resolves, runs and records in one call, replacing the
            // Of/ResolveKeyed/ExecuteAsync steps of the earlier tests.
            var recorder = await Recorder.RunJobAsync<Contract.ReadBatteryMode.ISdkJob, Contract.ReadBatteryMode.Parameter, Contract.ReadBatteryMode.ICallback>(SensorTypeKey.CoMoBaseGeneric,
                new Contract.ReadBatteryMode.Parameter { Asset = Sensor(SdkTestHost.Generic, SensorTypeKey.CoMoBaseGeneric) });

            var args = recorder.Args("OnEnd");
            Assert.True((bool)args[0], (string)args[1]);
            // The battery mode feature sits at index 2 of OnEnd here, after the flag and the
            // message.
            Assert.NotNull(((Contract.ReadBatteryMode.Result)args[2]).BatteryModeFeature);
        }

        [Fact]
        public async Task GenericWriteCommissioningSettingsUpdatesTheCalibrationAndGivesItsFeature()
        {
            // All four offset properties get the same value "1.5", which is enough for the job to
            // send a calibration write.
            var properties = new[] { SensorPropertyConstants.BatteryVoltageOffset, SensorPropertyConstants.CPUTemperatureOffset, SensorPropertyConstants.MEMSAccelerometerZOffset, SensorPropertyConstants.PiezoAccelerometerOffset }
                .Select(key => new SensorPropertyValueResponse { PropertyKey = key, PropertyValue = "1.5" }).ToList();
            var asset = Sensor(SdkTestHost.Generic, SensorTypeKey.CoMoBaseGeneric);
            // The job is given a base firmware version through asset.Sensor; without it the
            // parameter carries no Sensor details.
            asset.Sensor = new SensorDetailsResponse { BaseFirmwareVersion = "5.7.0" };
            var recorder = await Recorder.RunJobAsync<Contract.WriteCommissioningSettings.ISdkJob, Contract.WriteCommissioningSettings.Parameter, Contract.WriteCommissioningSettings.ICallback>(SensorTypeKey.CoMoBaseGeneric,
                new Contract.WriteCommissioningSettings.Parameter { Asset = asset, SettingsDataSource = new Contract.WriteCommissioningSettings.Parameter.DataSource { SensorProperties = properties } });

            var args = recorder.Args("OnJobEnd");
            Assert.True((bool)args[0], (string)args[1]);
            Assert.NotNull(((Contract.WriteCommissioningSettings.Result)args[2]).FeatureRequest);
            // Checks that the job's final frame to the sensor begins with 0xF3, that is, that the
            // calibration write was the last one sent.
            Assert.Equal(0xF3, SdkTestHost.Radio.Devices.Single(d => d.Name == SdkTestHost.Generic).Written.Last().Data[0]);
        }

        [Fact]
        public async Task GenericRetrieveRawDataReadsTheRequestedSamples()
        {
            // Local factory for one raw-data request; only the sampling rate and range vary, while
            // SampleCount is fixed at 4.
            RawDataCollectionParametersModel Acc(float rate, float range) => new RawDataCollectionParametersModel
            {
                Parameters = new Dictionary<RawDataParameterType, float?> { [RawDataParameterType.SamplingRate] = rate, [RawDataParameterType.SampleCount] = 4, [RawDataParameterType.Range] = range }
            };
            // Two requests are made, Accelerometer2 at 6660 with range 16 and Accelerometer at
            // 1660 with range 4, and both feed the length below.
            var request = new RawDataCollectionRequestsModel { Requests = new Dictionary<RawDataRequestType, RawDataCollectionParametersModel> { [RawDataRequestType.Accelerometer2] = Acc(6660, 16), [RawDataRequestType.Accelerometer] = Acc(1660, 4) } };
            var recorder = await Recorder.RunJobAsync<Contract.RetrieveRawData.ISdkJob, Contract.RetrieveRawData.Parameter, Contract.RetrieveRawData.ICallback>(SensorTypeKey.CoMoBaseGeneric,
                new Contract.RetrieveRawData.Parameter { Asset = Sensor(SdkTestHost.Generic, SensorTypeKey.CoMoBaseGeneric), RequestParameters = request });

            var args = recorder.Args("OnJobEnd");
            Assert.True((bool)args[0], (string)args[1]);
            // The first raw value must hold both requests: 2 * (32 + 4 * 6) = 2 * 56 = 112 bytes,
            // where the 2 matches the two requests and the 4 matches SampleCount.
            Assert.Equal(2 * (32 + 4 * 6), ((byte[])((Contract.RetrieveRawData.Result)args[2]).RawDataValue.Values[0].Value).Length);
        }
    }
}
