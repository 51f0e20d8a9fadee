/*
 * Runs each SmartSensor base command against the simulated pump sensor and checks the returned
 * values, the listener callbacks that fire and the exact bytes written to the sensor. Every test
 * works on the same simulated device, so any state a test changes, such as the passkey or the
 * firmware version, is put back before the test ends. Written frames are inspected through
 * LastWritten, which finds the newest frame of one request type in the radio's record. The
 * firmware test counts that record first, so it examines only its own frames.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Utils;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Sdk.SmartSensor
{
    [Collection(SdkTestHost.Name)]
    public class SmartSensorCommandsTests
    {
        public const string Pump = "20250001";
        private static readonly SmartSensorBaseCommands Commands = SmartSensorBaseCommands.Instance;

        /// <summary>
        /// Single fails unless exactly one device is named Pump, and Last fails if no frame whose
        /// first byte is the request type has been written.
        /// </summary>
        internal static byte[] LastWritten(byte requestType) => SdkTestHost.Radio.Devices.Single(d => d.Name == Pump).Written.Last(w => w.Data[0] == requestType).Data;

        [Fact]
        public async Task AuthenticateAndChangePasskey()
        {
            var device = await SdkTestHost.DeviceAsync(Pump);
            var (listener, recorder) = Recorder.Of<ISmartSensorListener>();

            Assert.True(await Commands.Authenticate.ExecuteAsync(device, listener, "1234"));
            Assert.True(await Commands.AuthenticateReset.ExecuteAsync(device, listener, new AuthenticateResetRequest { OldPassword = 1234, NewPassword = 4321 }));

            Assert.True(recorder.Has("OnAuthenticateSuccess"));
            // This is checked before the second reset, while the newest 0x02 frame is still the
            // change to 4321. After the next call, the newest 0x02 frame would be the change back
            // instead.
            Assert.Equal("0200D204E110", LastWritten(0x02).ByteArrayToString());
            // The sensor keeps the new passkey: the other tests log in with its own again.
            Assert.True(await Commands.AuthenticateReset.ExecuteAsync(device, listener, new AuthenticateResetRequest { OldPassword = 4321, NewPassword = 1234 }));
        }

        [Fact]
        public async Task WrongPasskeyIsAnAuthenticationFailure()
        {
            var (listener, recorder) = Recorder.Of<ISmartSensorListener>();

            // The command returns false and reports the wrong passkey through OnError, and the
            // await completes without an exception.
            Assert.False(await Commands.Authenticate.ExecuteAsync(await SdkTestHost.DeviceAsync(Pump), listener, "9"));

            var error = (SmartSensorError)recorder.Args("OnError")[0];
            Assert.Equal(SmartSensorErrorType.AuthenticationFailed, error.Type);
            Assert.Equal(SmartSensorErrorCode.WrongPasskey, error.Code);
        }

        [Fact]
        public async Task ReadFirmwareAndDamageReport()
        {
            var device = await SdkTestHost.DeviceAsync(Pump);
            var (listener, recorder) = Recorder.Of<ISmartSensorListener>();

            Assert.Equal("2.5.1", await Commands.ReadFirmware.ExecuteAsync(device, listener));
            var damage = (await Commands.ReadDamageReport.ExecuteAsync(device, listener)).DamageReport.Single();

            Assert.Equal((1700000500u, 12.5f), (damage.Timestamp, damage.AccRmsX));
            Assert.True(recorder.Has("OnDamageReportRead"));
        }

        [Fact]
        public async Task ReadAndWriteConfig()
        {
            var device = await SdkTestHost.DeviceAsync(Pump);
            var (listener, recorder) = Recorder.Of<ISmartSensorListener>();

            var config = await Commands.ReadConfig.ExecuteAsync(device, listener);
            Assert.Equal((1000, 60, 300, 60), ((int)config.BleAdvInterval, (int)config.BleOnTime, (int)config.BleOffTime, (int)config.MeasurementInterval));

            // Only BleMode is changed. StartsWith compares the leading bytes of the frame, so
            // anything written after them is not checked.
            config.BleMode = 1;
            Assert.True(await Commands.WriteConfig.ExecuteAsync(device, listener, config));
            Assert.True(recorder.Has("OnConfigWritten"));
            Assert.StartsWith("0800" + "01E8033C002C013C00", LastWritten(0x08).ByteArrayToString());
        }

        [Fact]
        public async Task WriteTimeAndPowerSaving()
        {
            var device = await SdkTestHost.DeviceAsync(Pump);
            var (listener, recorder) = Recorder.Of<ISmartSensorListener>();
            var week = new SmartSensorPowerSavingWeekConfig(true);
            week[DayOfWeek.Monday].TimePeriods.Add(new SmartSensorPowerSavingPeriod(TimeSpan.FromHours(22), TimeSpan.FromHours(24)));

            Assert.True(await Commands.WriteTime.ExecuteAsync(device, listener, 1700000000000));
            Assert.True(await Commands.SetTimeZone.ExecuteAsync(device, listener, 3600));
            Assert.True(await Commands.SetPowerSavingConfig.ExecuteAsync(device, listener, new SmartSensorPowerSavingConfig(week)));

            Assert.True(recorder.Has("OnPowerSavingConfigSet"));
            // Each expected frame is the newest one starting with the given request byte, looked
            // up after all three commands have run.
            Assert.Equal("0400" + "0068E5CF8B010000", LastWritten(0x04).ByteArrayToString());
            Assert.Equal("0600" + "01" + "00" + "01" + "2805A005" + "0000000000", LastWritten(0x06).ByteArrayToString());
        }

        [Fact]
        public async Task FactoryResetAndSpeedSync()
        {
            var device = await SdkTestHost.DeviceAsync(Pump);
            var (listener, recorder) = Recorder.Of<ISmartSensorListener>();
            var sync = new SmartSensorSpeedSync { Enable = true, SensorType = SpeedSyncSensorType.Pump, Timestamp = 1700000120, MotorSensorMAC = "C0:4B:00:00:00:01" };

            Assert.True(await Commands.SetSpeedSync.ExecuteAsync(device, listener, sync));
            Assert.True(await Commands.FactoryReset.ExecuteAsync(device, listener));

            Assert.True(recorder.Has("OnFactoryReset"));
            // The six MAC bytes end the expected frame, without their colons. FactoryReset writes
            // after SetSpeedSync, yet LastWritten(0x0A) still finds the speed-sync frame by its
            // first byte.
            Assert.Equal("0A000102" + "78F15365" + "C04B00000001", LastWritten(0x0A).ByteArrayToString());
        }

        [Fact]
        public async Task UpdateFirmwareSendsTheWholeFile()
        {
            // The file starts with thirteen header bytes, where the image size 600 is written low
            // byte first as 88 and 2. They are followed by 600 payload bytes counting 0 to 599 and
            // wrapping at 256, so the file is 613 bytes long.
            var file = new byte[] { (byte)'O', (byte)'T', (byte)'A', (byte)'U', 1, 0x05, 2, 6, 0, 600 % 256, 600 / 256, 0, 0 }.Concat(Enumerable.Range(0, 600).Select(i => (byte)i)).ToArray();
            var (listener, recorder) = Recorder.Of<ISmartSensorListener>();
            // Counted before the update, so the frames examined below belong only to this test.
            var before = SdkTestHost.Radio.Devices.Single(d => d.Name == Pump).Written.Count;

            Assert.True(await Commands.UpdateFirmware.ExecuteAsync(await SdkTestHost.DeviceAsync(Pump), listener, new SmartSensorFirmware { FileContent = file }));
            // Puts the simulated device's firmware version back to 2.5.1, the value that
            // ReadFirmwareAndDamageReport expects.
            SdkTestHost.Radio.Devices.Single(d => d.Name == Pump).FirmwareVersion = "2.5.1";

            // The data frames are the unbroken run of 0x0D frames immediately after the first 0x0C
            // frame. Each of them holds six leading bytes before its piece of the file.
            var pieces = SdkTestHost.Radio.Devices.Single(d => d.Name == Pump).Written.Skip(before).Select(w => w.Data).SkipWhile(d => d[0] != 0x0C).Skip(1).TakeWhile(d => d[0] == 0x0D);
            // Joined together, the pieces must equal the whole file, header included.
            Assert.Equal(file, pieces.SelectMany(p => p.Skip(6)).ToArray());
            // The last progress call reports 613 of 613 bytes.
            Assert.Equal(new object[] { file.Length, file.Length }, recorder.Calls.Last(c => c.Method == "OnFirmwareProgress").Args);
            // Apart from progress, each callback comes exactly once and in this order.
            Assert.Equal(new[] { "OnFirmwareVerifing", "OnFirmwareUpdating", "OnFirmwareUpdateComplete" }, recorder.Calls.Select(c => c.Method).Where(m => m != "OnFirmwareProgress"));
        }

        [Fact]
        public void OtauHeaderGivesTheEraseOptions()
        {
            // In this header, index 5 holds the erase options and indexes 6 to 8 hold the version
            // digits. Indexes 9 to 12 hold the image size low byte first, so 16, 0, 0, 0 gives 16.
            var header = OtauUtils.DecodeFileHeader(new byte[] { (byte)'O', (byte)'T', (byte)'A', (byte)'U', 1, 0x0A, 2, 6, 0, 16, 0, 0, 0 });

            Assert.Equal((0x0A, "2.6.0", 16u), (header.EraseOptions, header.FirmwareVersion, header.ImageSize));
            Assert.Null(OtauUtils.DecodeFileHeader(new byte[20]));
        }

        [Fact]
        public void SlipIsTakenFromTheNextSynchronousSpeed()
        {
            // The slip is measured from the synchronous speed just above the running speed: 1500 −
            // 1450 = 50 at 50, and 3600 − 3560 = 40 at 60. A speed of 0 gives null.
            Assert.Equal(50, SmartSensorMotorCalculator.CalculateSlipRPM(50, 1450));
            Assert.Equal(40, SmartSensorMotorCalculator.CalculateSlipRPM(60, 3560));
            Assert.Null(SmartSensorMotorCalculator.CalculateSlipRPM(50, 0));
        }
    }
}
