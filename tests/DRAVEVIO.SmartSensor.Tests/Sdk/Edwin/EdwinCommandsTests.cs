/*
 * Exercises the Edwin self-test and raw-data commands against scripted sensors whose
 * characteristic reads are served from a dictionary that Edwin builds per test. The test class is
 * itself the command listener, so every callback lands in _events, _errors or _failure, and each
 * test asserts on those after the awaited command returns. A read of any characteristic missing
 * from the dictionary throws UnauthorizedAccessException, which is how the failure paths are
 * driven.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Sdk.Edwin
{
    /// <summary>
    /// xUnit runs the tests of one collection one at a time and shares the collection's fixture
    /// among them.
    /// </summary>
    [Collection(ConnectivitySdkCollection.Name)]
    public class EdwinCommandsTests : IReadSelfTestListener, IReadRawDataListener
    {
        /// <summary>
        /// Characteristic ids the scripted OnRead looks up; a command that reads an id not put in a
        /// test's dictionary gets UnauthorizedAccessException instead of data.
        /// </summary>
        private static readonly Guid FirmwareRevision = Guid.Parse("00002A26-0000-1000-8000-00805F9B34FB");
        private static readonly Guid Settings = Guid.Parse("E0D10001-7B6E-4A5C-9D1E-2F3A4B5C6D7E");
        private static readonly Guid SelfTest = Guid.Parse("E0D10002-7B6E-4A5C-9D1E-2F3A4B5C6D7E");
        private static readonly Guid Timeseries = Guid.Parse("E0D10003-7B6E-4A5C-9D1E-2F3A4B5C6D7E");

        /// <summary>
        /// Listener callbacks in arrival order, kept as strings such as "SelfTest 7" or "Progress
        /// 8192/24576" so a test can compare the whole sequence at once; xUnit makes a fresh
        /// instance per test, so these lists start empty each time.
        /// </summary>
        private readonly List<string> _events = new List<string>();
        private readonly List<EdwinError> _errors = new List<EdwinError>();
        /// <summary>
        /// Last exception passed to OnFail; a later failure overwrites an earlier one.
        /// </summary>
        private Exception _failure;

        public EdwinCommandsTests()
        {
            // Runs before every test, since xUnit constructs the class anew for each one.
            ScriptedRadio.Use();
        }

        [Fact]
        public async Task SelfTestIsDecodedForTheFirmwareRead()
        {
            // Builds the self-test record field by field in BinaryWriter's little-endian order;
            // the 22 uints hold 1 to 22, so each asserted value shows which slot it came from
            // (Timestamp is slot 1, NumConnections slot 22).
            var record = new MemoryStream();
            using (var writer = new BinaryWriter(record))
            {
                writer.Write((ushort)7);
                foreach (var value in Enumerable.Range(1, 22))
                    writer.Write((uint)value);
                // The previous firmware version takes a fixed 16 bytes, padded with NULs that must
                // not appear in the decoded "3.2.7".
                writer.Write(Encoding.ASCII.GetBytes("3.2.7".PadRight(16, '\0')));
                writer.Write(99u);
                // Of these two bytes only the second is asserted, as BrownoutOccured = 1; the 2
                // and the uint after them are not checked.
                writer.Write((byte)2);
                writer.Write((byte)1);
                writer.Write(1600000000u);
                writer.Write(812.5f);
                writer.Write(1000f);
            }
            // MemoryStream.ToArray still returns the bytes after disposing the writer closed the
            // stream; the firmware revision must be readable, as the next test shows.
            var device = Edwin(new Dictionary<Guid, byte[]> { [FirmwareRevision] = Encoding.ASCII.GetBytes("3.2.8"), [SelfTest] = record.ToArray() });

            // The third argument, the request, is passed as null.
            var selfTest = await EdwinCommands.Instance.ReadSelfTest.ExecuteAsync(device, this, null);

            Assert.Equal((7, 1u, 22u, "3.2.7", 99u), (selfTest.Index, selfTest.Timestamp, selfTest.NumConnections, selfTest.PreviousBootedFWVersion, selfTest.LastMeasurementIndex));
            Assert.Equal((1, 812.5, 1000.0), (selfTest.BrownoutOccured, selfTest.RemainingEnergy, selfTest.InitialEnergy));
            // Exactly one callback is expected, carrying Index 7.
            Assert.Equal(new[] { "SelfTest 7" }, _events);
        }

        [Fact]
        public async Task SelfTestWithoutFirmwareFails()
        {
            // An empty firmware revision, not a refused read, is what must make the command return
            // null and report FirmwareCouldNotBeRead.
            var device = Edwin(new Dictionary<Guid, byte[]> { [FirmwareRevision] = new byte[0] });

            Assert.Null(await EdwinCommands.Instance.ReadSelfTest.ExecuteAsync(device, this, null));

            // Single throws if no error or more than one error was reported.
            Assert.Equal(EdwinErrorType.FirmwareCouldNotBeRead, _errors.Single().Type);
        }

        [Fact]
        public async Task RawDataIsReadInChunksOnAllThreeAxes()
        {
            // Settings bytes are served as given, and each Timeseries read returns 8192 bytes of
            // 0x5A.
            var device = Edwin(new Dictionary<Guid, byte[]>
            {
                [FirmwareRevision] = Encoding.ASCII.GetBytes("4.1.0"),
                [Settings] = new byte[] { 0x20, 0x03, 0x00, 0x04 },
                [Timeseries] = Enumerable.Repeat((byte)0x5A, 8192).ToArray()
            });

            var rawData = await EdwinCommands.Instance.ReadRawData.ExecuteAsync(device, this);

            Assert.True(rawData.IsTriAxisReadEnabled);
            // 3 * 4096 * 2 = 24576 bytes, exactly three 8192-byte Timeseries reads.
            Assert.Equal(3 * 4096 * 2, rawData.Data.Length);
            // Progress follows the first two chunks only (8192 and 16384 of 24576); the third
            // chunk ends with OnRawDataEnd instead of a progress call.
            Assert.Equal(new[] { "Progress 8192/24576", "Progress 16384/24576", "RawDataEnd" }, _events);
        }

        [Fact]
        public async Task RefusedRawDataReadEndsTheCommand()
        {
            // Only the firmware revision is served, so the next read throws
            // UnauthorizedAccessException, which must reach OnFail while the command returns null.
            var device = Edwin(new Dictionary<Guid, byte[]> { [FirmwareRevision] = Encoding.ASCII.GetBytes("3.2.8") });

            Assert.Null(await EdwinCommands.Instance.ReadRawData.ExecuteAsync(device, this));

            Assert.IsType<UnauthorizedAccessException>(_failure);
        }

        /// <summary>
        /// An Edwin sensor whose characteristics hold the values given; any other read is refused.
        /// </summary>
        private static Device Edwin(Dictionary<Guid, byte[]> values)
        {
            // A random id keeps each device distinct; the lambda throws from inside the
            // conditional expression, so a missing key surfaces as an exception from the read
            // rather than as a null value.
            var sensor = new ScriptedSensor(Guid.NewGuid().ToString("N"))
            {
                OnRead = characteristic => values.TryGetValue(characteristic, out var value) ? value : throw new UnauthorizedAccessException("Read not permitted")
            };
            // Ties the scripted sensor to the Edwin device type under the sensor's own id; the
            // last argument is null here.
            return Device.Create(sensor, EdwinDeviceType.Instance, sensor.Id, null);
        }

        /// <summary>
        /// Explicit implementations; OnError and OnFail come through
        /// IDeviceCommandListener&lt;EdwinError&gt; and IDeviceCommandListener, which the two
        /// listed listener interfaces must inherit, since the class names only those two.
        /// </summary>
        void IReadSelfTestListener.OnSelfTestRead(EdwinSelfTestData selfTest) => _events.Add($"SelfTest {selfTest.Index}");
        void IReadRawDataListener.OnRawDataProgress(int received, int total) => _events.Add($"Progress {received}/{total}");
        void IReadRawDataListener.OnRawDataEnd(EdwinRawData rawData) => _events.Add("RawDataEnd");
        void IDeviceCommandListener<EdwinError>.OnError(EdwinError error) => _errors.Add(error);
        void IDeviceCommandListener.OnFail(Exception exception) => _failure = exception;
    }
}
