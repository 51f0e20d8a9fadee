/*
 * Runs the OG command set against the simulated OG device, reading WirelessHART settings, a
 * measurement schedule and the extended configuration, then writing each back. Each test checks
 * the values read and the callback the recorder logs for the write.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Sdk
{
    [Collection(SdkTestHost.Name)]
    public class CoMoOGCommandsTests
    {
        private static readonly CoMoOGCommands Commands = CoMoOGCommands.Instance;

        [Fact]
        public async Task ReadAndWriteWirelessHartSettings()
        {
            var device = await SdkTestHost.DeviceAsync(SdkTestHost.OG);
            var (listener, recorder) = Recorder.Of<ICoMoOGListener>();

            var settings = await Commands.ReadWirelessHartSettings.ExecuteAsync(device, listener);
            Assert.Equal(0x1A2B, settings.NetworkId);
            // The join key is compared as a 32-character hex string, in the form the settings
            // model returns it.
            Assert.Equal("000102030405060708090A0B0C0D0E0F", settings.JoinKey);
            Assert.Equal("PUMP-7", settings.TagName);

            // Only TagName changes before the write, and the write callback, spelled
            // OndWHSettingsWriteSuccess, must receive the same settings object.
            settings.TagName = "PUMP-8";
            Assert.True(await Commands.WriteWirelessHartSettings.ExecuteAsync(device, listener, settings));
            Assert.Same(settings, recorder.Args("OndWHSettingsWriteSuccess")[0]);
        }

        [Fact]
        public async Task ReadAndWriteMOSchedule()
        {
            var device = await SdkTestHost.DeviceAsync(SdkTestHost.OG);
            var (listener, recorder) = Recorder.Of<ICoMoOGListener>();

            // Schedule index 1 is read; it must come back enabled with a 900-second interval.
            var schedule = await Commands.ReadMOSchedule.ExecuteAsync(device, listener, 1);
            Assert.True(schedule.IsEnabled);
            Assert.Equal(900u, schedule.IntervalSeconds);

            // The write sends the model's ready-made DefaultTemperatureSchedule, not the schedule
            // just read.
            Assert.True(await Commands.WriteMOSchedule.ExecuteAsync(device, listener, CoMoOGMOSchedule.DefaultTemperatureSchedule));
            Assert.True(recorder.Has("OndMOScheduleWriteSuccess"));
        }

        [Fact]
        public async Task ReadAndWriteExtendedConfig()
        {
            var device = await SdkTestHost.DeviceAsync(SdkTestHost.OG);
            var (listener, recorder) = Recorder.Of<ICoMoOGListener>();

            var config = await Commands.ReadConfig.ExecuteAsync(device, listener);
            Assert.Equal(1660f, config.AccSampFreq);
            Assert.Equal(30, config.RmsThrshldZ);

            // The extended config is written back unchanged; only the OnConfigWrite callback is
            // checked.
            Assert.True(await Commands.WriteConfig.ExecuteAsync(device, listener, config));
            Assert.True(recorder.Has("OnConfigWrite"));
        }
    }
}
