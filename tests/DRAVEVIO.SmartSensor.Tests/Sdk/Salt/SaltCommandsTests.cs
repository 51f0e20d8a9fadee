/*
 * Runs the SALT commands against a scripted BLE sensor whose text frames are answered by a
 * function given per test. Salt builds the device: every write to DataTx is read as a Latin-1
 * string, answered through Answer (unscripted PIN frames get Ack and PinOk) and also returns one
 * credit on CreditsRx, a write to CreditsTx grants two credits, and a write to DataRx releases the
 * onListen frames. The nested Recorder turns listener calls into strings, and Frames reads back
 * everything written to the sensor built last, so tests check both the callbacks and the exact
 * frames sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.EventLogs;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Sdk.Salt
{
    [Collection(ConnectivitySdkCollection.Name)]
    public class SaltCommandsTests
    {
        /// <summary>
        /// Characteristic ids the scripted OnWrite switches on; a write to any other id gets no
        /// notification back.
        /// </summary>
        private static readonly Guid DataTx = Guid.Parse("00000001-0000-1000-8000-008025000000");
        private static readonly Guid DataRx = Guid.Parse("00000002-0000-1000-8000-008025000000");
        private static readonly Guid CreditsTx = Guid.Parse("00000003-0000-1000-8000-008025000000");
        private static readonly Guid CreditsRx = Guid.Parse("00000004-0000-1000-8000-008025000000");
        /// <summary>
        /// Frames follow the layout Frame builds: "Helloperma", a two-digit command, a six-digit
        /// payload byte count and the payload hex, so Ack is command FF with no payload and PinOk
        /// is command 05 with the one-byte payload 04.
        /// </summary>
        private const string Ack = "HellopermaFF000000";
        private const string PinOk = "Helloperma0500000104";

        /// <summary>
        /// Inside this class the name Recorder resolves to the nested listener below, not to the
        /// shared Recorder.Of helper the other test classes use.
        /// </summary>
        private readonly Recorder _listener = new Recorder();
        /// <summary>
        /// Set by every Salt call, so Frames and Written refer to the sensor built last.
        /// </summary>
        private ScriptedSensor _sensor;

        public SaltCommandsTests()
        {
            // Runs before every test, since xUnit constructs the class anew for each one.
            ScriptedRadio.Use();
        }

        [Fact]
        public async Task AuthenticateSendsThePinOncePerConnection()
        {
            // No scripted answers, so the PIN frame gets the default Ack and PinOk.
            var device = Salt(frame => null);

            Assert.True(await SALTCommands.Instance.Authenticate.ExecuteAsync(device, _listener, "4321"));
            Assert.True(await SALTCommands.Instance.Authenticate.ExecuteAsync(device, _listener, "4321"));

            // Status SendPin, then each PIN character shifted left by one.
            Assert.Single(Frames(), f => f == "Helloperma05000005" + "01" + "68666462");
            Assert.Contains("AuthenticateSuccess", _listener.Events);
        }

        [Fact]
        public async Task BlockedPinIsAnAuthFailure()
        {
            // The PIN answer is a three-byte payload, status 06 followed by 3C00, instead of
            // PinOk.
            var device = Salt(frame => new[] { Ack, "Helloperma05000003" + "06" + "3C00" });

            Assert.False(await SALTCommands.Instance.Authenticate.ExecuteAsync(device, _listener, "0000"));

            // The blocked PIN must surface as exactly one AuthFailure error whose code names
            // MaxTryError.
            Assert.Equal(SALTErrorType.AuthFailure, _listener.Errors.Single().Type);
            Assert.Equal(nameof(SALTPinStatus.MaxTryError), _listener.Errors.Single().Code);
        }

        [Fact]
        public async Task NameplateWrittenIsReadBack()
        {
            // Keyed by the two hex digits of the variable type, holding the value hex last written
            // for it.
            var variables = new Dictionary<string, string>();
            var device = Salt(frame =>
            {
                // Command 03 stores a variable: characters 18-19 are the first payload byte,
                // skipped here, 20-21 the type and the rest the value.
                if (frame.StartsWith("Helloperma03"))
                {
                    variables[frame.Substring(20, 2)] = frame.Substring(22);
                    return new[] { Ack };
                }
                // Command 01 reads one back as a command 02 frame whose payload is a count byte
                // (value bytes plus one for the type), the type and the stored value; a type never
                // written throws KeyNotFoundException.
                if (frame.StartsWith("Helloperma01"))
                {
                    var type = frame.Substring(20, 2);
                    var value = variables[type];
                    return new[] { Ack, Frame(0x02, $"{value.Length / 2 + 1:X2}{type}{value}") };
                }
                return null;
            });
            var nameplate = new SALTNameplate
            {
                CartridgeSize = SALTCartridgeSize.LC250,
                LubricationSchedule = new SALTLubricationSchedule { LubricationRecurrence = SALTLubricationRecurrence.Weeks, TimeValue = 12 }
            };

            // Authenticates first, with the default PIN answer.
            await SALTCommands.Instance.Authenticate.ExecuteAsync(device, _listener, "1234");
            Assert.True(await SALTCommands.Instance.WriteNameplate.ExecuteAsync(device, _listener, nameplate));
            var read = await SALTCommands.Instance.ReadNameplate.ExecuteAsync(device, _listener);

            Assert.Equal(SALTCartridgeSize.LC250, read.CartridgeSize);
            Assert.Equal(SALTLubricationRecurrence.Weeks, read.LubricationSchedule.LubricationRecurrence);
            Assert.Equal(12, read.LubricationSchedule.TimeValue);
            // Variable 0D must hold the ASCII text "Area" in hex.
            Assert.Equal("Area", Encoding.ASCII.GetString(Convert.FromHexString(variables["0D"])));
        }

        [Fact]
        public async Task MeasurementsCollectFirmwareDispenseLogAndTrend()
        {
            var device = Salt(frame =>
            {
                // Every variable read (command 01) answers type 0A with the ASCII "V1.4.2"; the
                // count 07 is six text bytes plus the type.
                if (frame.StartsWith("Helloperma01"))
                    return new[] { Ack, Frame(0x02, "070A" + Convert.ToHexString(Encoding.ASCII.GetBytes("V1.4.2"))) };
                // The 0E config request gets an FF acknowledgement, then a 0E frame whose count
                // 000010 is hex for 16, the two 8-byte records, appended as raw bytes through
                // Latin-1 so each byte becomes one character.
                if (frame.StartsWith("HelloConfig0E"))
                    return new[] { "HelloConfigFF000000", "HelloConfig0E000010" + Encoding.Latin1.GetString(Record(1700000000, 0x04, 25, 0x0102).Concat(Record(5, 0x04, 0, 0)).ToArray()) };
                return null;
            });

            await SALTCommands.Instance.Authenticate.ExecuteAsync(device, _listener, "1234");
            var measurements = await SALTCommands.Instance.ReadMeasurements.ExecuteAsync(device, _listener, new SALTMeasurementsRequest());

            // The sensor sends "V1.4.2", but the version is expected without the leading V.
            Assert.Equal("1.4.2", measurements.FirmwareVersion);
            // The first entry must be the first record decoded field by field.
            var dispense = measurements.MeasurementEntries[0].DispenseLogEntry;
            Assert.Equal((1700000000u, SALTLoggedDataType.Dispense, (sbyte)25, (ushort)0x0102), (dispense.Timestamp, dispense.Type, dispense.Temperature, dispense.BlockageMonitor));
            // Exactly two entries are expected, the second holding the current trend.
            var trend = measurements.MeasurementEntries[1].TrendCurrent;
            Assert.Equal((sbyte)-8, trend.TxPowerLevel);
            Assert.Equal(750, trend.CartridgeSize);
            Assert.Equal(50f, trend.FillLevel);
            Assert.Equal(2, measurements.MeasurementEntries.Count);
        }

        [Fact]
        public async Task PurgeReportsEachStatusUntilFinished()
        {
            // Command 0E is answered with Ack and four purge status frames in a row, the last one
            // Finished.
            var device = Salt(frame => frame.StartsWith("Helloperma0E")
                ? new[] { Ack, Purge(SALTPurgeStatus.Purge1), Purge(SALTPurgeStatus.Purge2), Purge(SALTPurgeStatus.Purge3), Purge(SALTPurgeStatus.Finished) }
                : null);

            await SALTCommands.Instance.Authenticate.ExecuteAsync(device, _listener, "1234");
            Assert.True(await SALTCommands.Instance.StartPurge.ExecuteAsync(device, _listener));

            // Skip(1) drops the AuthenticateSuccess event, leaving one event per status in arrival
            // order.
            Assert.Equal(new[] { "Purge Purge1", "Purge Purge2", "Purge Purge3", "Purge Finished" }, _listener.Events.Skip(1));
        }

        [Fact]
        public async Task CancelledPurgeSendsPurgeCancel()
        {
            // Only Purge1 is ever sent, so the command waits until the 500 ms token cancels it.
            var device = Salt(frame => frame.StartsWith("Helloperma0E") ? new[] { Ack, Purge(SALTPurgeStatus.Purge1) } : null);
            await SALTCommands.Instance.Authenticate.ExecuteAsync(device, _listener, "1234");
            using (var cancellation = new CancellationTokenSource(TimeSpan.FromMilliseconds(500)))
                Assert.False(await SALTCommands.Instance.StartPurge.ExecuteAsync(device, _listener, null, cancellation.Token));

            // On cancellation the command must write command 10 with an empty payload.
            Assert.Contains("Helloperma10000000", Frames());
            // IsAssignableFrom also accepts TaskCanceledException, which derives from
            // OperationCanceledException.
            Assert.IsAssignableFrom<OperationCanceledException>(_listener.Failure);
        }

        [Fact]
        public async Task FirmwareIsStreamedInChunksAsCreditsAllow()
        {
            // Bytes 0 to 44, so a reordered or dropped byte fails the final comparison.
            var firmware = Enumerable.Range(0, 45).Select(i => (byte)i).ToArray();
            // Counts firmware bytes seen; Latin-1 maps each byte to one character, so frame.Length
            // is the byte count.
            var streamed = 0;
            var device = Salt(frame =>
            {
                // Command 08 gets an Ack and two 09 frames.
                if (frame.StartsWith("Helloperma08"))
                    return new[] { Ack, "Helloperma09000000", "Helloperma09000000" };
                // Frames starting with Hello get the default answers; raw chunks get nothing until
                // their total reaches 45 bytes, when command 0B is sent, and each DataTx write
                // still returns one credit.
                return frame.StartsWith("Hello") ? null : (streamed += frame.Length) == firmware.Length ? new[] { "Helloperma0B000000" } : new string[0];
            });

            Assert.True(await SALTCommands.Instance.WriteFirmware.ExecuteAsync(device, _listener, new SALTFirmware { FileContent = firmware }));

            // Progress arrives in 20-byte steps, 20 and 40, then the 5-byte tail at 45, before the
            // completion callback.
            Assert.Equal(new[] { "Progress 20/45", "Progress 40/45", "Progress 45/45", "FirmwareUpdateComplete" }, _listener.Events);
            // Joins every written chunk longer than one byte that is not a Hello frame, and the
            // result must equal the firmware; one-byte writes are filtered out, so the firmware
            // sizes used here keep every chunk longer than that.
            Assert.Equal(firmware, _sensor.Written.Where(w => w.Length > 1 && !Encoding.Latin1.GetString(w).StartsWith("Hello")).SelectMany(w => w));
        }

        [Fact]
        public async Task FirmwareEndedEarlyIsAnOtaError()
        {
            // The first raw chunk is answered with command 0B at once, so the sensor ends the
            // update long before the 200 bytes are sent.
            var device = Salt(frame => frame.StartsWith("Helloperma08")
                ? new[] { Ack, "Helloperma09000000", "Helloperma09000000" }
                : frame.StartsWith("Hello") ? null : new[] { "Helloperma0B000000" });

            Assert.False(await SALTCommands.Instance.WriteFirmware.ExecuteAsync(device, _listener, new SALTFirmware { FileContent = new byte[200] }));

            // Ending before all bytes are sent must give exactly one OtaUpdate error.
            Assert.Equal(SALTErrorType.OtaUpdate, _listener.Errors.Single().Type);
        }

        [Fact]
        public async Task BootloaderIsToldByAnUpdateNotification()
        {
            // A 09 frame delivered when the app starts listening on DataRx marks the bootloader;
            // with no onListen frames the check returns false.
            var inBootloader = Salt(frame => null, "Helloperma09000000");
            Assert.True(await SALTCommands.Instance.CheckBootloaderMode.ExecuteAsync(inBootloader, _listener));

            var running = Salt(frame => null);
            Assert.False(await SALTCommands.Instance.CheckBootloaderMode.ExecuteAsync(running, _listener));
        }

        [Fact]
        public async Task EventLogEntriesAreDecodedByType()
        {
            // The 0D config request returns two event records: type 0C with temperature -5 and
            // value 320, then type 06 with value 0x08.
            var device = Salt(frame => frame.StartsWith("HelloConfig0D")
                ? new[] { "HelloConfigFF000000", "HelloConfig0D000010" + Encoding.Latin1.GetString(Record(1700000000, 0x0C, -5, 320).Concat(Record(1700000100, 0x06, 20, 0x08)).ToArray()) }
                : null);

            await SALTCommands.Instance.Authenticate.ExecuteAsync(device, _listener, "1234");
            var log = (await SALTCommands.Instance.ReadEventLog.ExecuteAsync(device, _listener)).ToList();

            // The record type picks the entry class: 0C is decoded as a low-battery entry and 06
            // as a cartridge put-on entry.
            Assert.Equal(2.5f, Assert.IsType<SALTLowBatteryEventLogEntry>(log[0]).BatteryLevel);
            Assert.Equal((sbyte)-5, log[0].Temperature);
            Assert.Equal(SALTCartridgeSize.LC250, Assert.IsType<SALTPutOnLCEventLogEntry>(log[1]).LCSize);
        }

        [Fact]
        public async Task UnexpectedLogAnswerIsAnInvalidResponse()
        {
            // The dispense log request (0E) gets only a 0D frame with no payload and no FF
            // acknowledgement.
            var device = Salt(frame => frame.StartsWith("HelloConfig0E") ? new[] { "HelloConfig0D000000" } : null);

            await SALTCommands.Instance.Authenticate.ExecuteAsync(device, _listener, "1234");
            Assert.Null(await SALTCommands.Instance.ReadDispenseLog.ExecuteAsync(device, _listener));

            // A frame for a log other than the one asked for must give exactly one InvalidResponse
            // error, with null returned.
            Assert.Equal(SALTErrorType.InvalidResponse, _listener.Errors.Single().Type);
        }

        /// <summary>
        /// A SALT sensor that answers the data frames written to it with the frames given (a PIN
        /// with PinOk when none are), and grants the app a credit for each write; onListen frames
        /// come when the app listens.
        /// </summary>
        private Device Salt(Func<string, string[]> answer, params string[] onListen)
        {
            // The sensor advertises a 0x0A record and this 0xFF manufacturer-data record, and its
            // name is SALT plus a random id, so each device is distinct.
            var manufacturerData = new byte[] { 1, 2, 3, 4, 5, 6, 0x77, 0x01, 0x12, 6, 0, 0, 0x65, 0x53, 0xF1, 0x00 };
            _sensor = new ScriptedSensor("SALT" + Guid.NewGuid().ToString("N"), new AdvertisementRecord(0x0A, new byte[] { 0xF8 }), new AdvertisementRecord(0xFF, manufacturerData));
            // Returns the notifications each write causes, as (characteristic, bytes) pairs.
            _sensor.OnWrite = (characteristic, data) =>
            {
                // A write to CreditsTx is granted two credits.
                if (characteristic == CreditsTx)
                    return new[] { (CreditsRx, new byte[] { 2 }) };
                // A data frame gets one credit first and then its answers on DataRx, in that order
                // because Prepend puts the credit ahead.
                if (characteristic == DataTx)
                    return Answer(answer, Encoding.Latin1.GetString(data)).Select(f => (DataRx, Encoding.Latin1.GetBytes(f))).Prepend((CreditsRx, new byte[] { 1 }));
                // Writing to DataRx, as the app does when it starts listening, releases the
                // onListen frames; other writes get nothing.
                return characteristic == DataRx ? onListen.Select(f => (DataRx, Encoding.Latin1.GetBytes(f))) : new (Guid, byte[])[0];
            };
            // The hardware type is given as Star.
            return Device.Create(_sensor, SALTDeviceType.Instance, _sensor.Id, SALTDeviceType.HardwareTypes.Star);
        }

        private static string[] Answer(Func<string, string[]> answer, string frame)
        {
            // A null from the test's function falls back to the default: PIN frames (command 05)
            // get Ack and PinOk and all others no answer, while an empty array from the test also
            // means no answer.
            return answer(frame) ?? (frame.StartsWith("Helloperma05") ? new[] { Ack, PinOk } : new string[0]);
        }

        private List<string> Frames() => _sensor.Written.Select(w => Encoding.Latin1.GetString(w)).ToList();

        /// <summary>
        /// Example: Frame(0x03, "AB") gives "Helloperma03000001AB", the count being the number of
        /// hex pairs.
        /// </summary>
        private static string Frame(int command, string payloadHex) => $"Helloperma{command:X2}{payloadHex.Length / 2:X6}{payloadHex}";

        /// <summary>
        /// The payload is a count byte 02, type 18 and the status byte, the same shape as the
        /// nameplate read answer.
        /// </summary>
        private static string Purge(SALTPurgeStatus status) => Frame(0x02, $"0218{(byte)status:X2}");

        private static IEnumerable<byte> Record(uint timestamp, byte type, sbyte temperature, ushort value)
        {
            // An 8-byte record: a 4-byte timestamp and a 2-byte value in the machine's byte order,
            // with the type and temperature bytes between; the cast keeps a negative temperature
            // as two's complement, so -5 becomes 0xFB.
            return BitConverter.GetBytes(timestamp).Concat(new[] { type, (byte)temperature }).Concat(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// Listener for the SALT tests: callbacks become strings in Events, errors gather in
        /// Errors, and only the last failure is kept.
        /// </summary>
        private class Recorder : ISALTListener
        {
            public List<string> Events { get; } = new List<string>();
            public Exception Failure { get; private set; }

            public void OnAuthenticateSuccess() => Events.Add("AuthenticateSuccess");
            public void OnAuthenticateResetSuccess() => Events.Add("AuthenticateResetSuccess");
            public void OnPinBlocked(ushort blockTime) => Events.Add($"PinBlocked {blockTime}");
            public void OnWriteNameplateSuccess() => Events.Add("WriteNameplateSuccess");
            public void OnReadNameplateSuccess(SALTNameplate nameplate) => Events.Add("ReadNameplateSuccess");
            public void OnMeasurementsRead(SALTMeasurementsResponse measurement) => Events.Add("MeasurementsRead");
            public void OnSelfTestRead(SALTSelfTest selfTest) => Events.Add("SelfTestRead");
            public void OnReadTrendCurrent(SALTTrend trend) => Events.Add("ReadTrendCurrent");
            public void OnFirmwareRead(string firmwareVersion) => Events.Add($"FirmwareRead {firmwareVersion}");
            public void OnTurnedOnOff(bool turnedOn) => Events.Add($"TurnedOnOff {turnedOn}");
            public void OnPurgeStatusChanged(SALTPurgeStatus status) => Events.Add($"Purge {status}");
            public void OnWriteCartridgeInfoSuccess() => Events.Add("WriteCartridgeInfoSuccess");
            public void OnFirmwareProgress(int current, int total) => Events.Add($"Progress {current}/{total}");
            public void OnFirmwareUpdateComplete() => Events.Add("FirmwareUpdateComplete");
            public void OnBootloaderModeStatusReceived(bool isBootloaderMode) => Events.Add($"Bootloader {isBootloaderMode}");
            public void OnDispenseLogRead(IEnumerable<SALTDispenseLogEntry> dispenseLog) => Events.Add("DispenseLogRead");
            public void OnEventLogRead(IEnumerable<SALTEventLogEntry> eventLog) => Events.Add("EventLogRead");
            public List<SALTError> Errors { get; } = new List<SALTError>();
            public void OnError(SALTError error) => Errors.Add(error);
            public void OnFail(Exception exception) => Failure = exception;
            /// <summary>
            /// OnEvent and OnStepFail also add to Events, so any flow event would show up in the
            /// exact-sequence checks above.
            /// </summary>
            public void OnEvent(FlowEventType eventType, object data = null) => Events.Add($"Event {eventType}");
            public void OnStepFail(string stepKey, Exception exception) => Events.Add($"StepFail {stepKey}");
        }
    }
}
