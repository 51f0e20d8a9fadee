/*
 * Runs CoMo commands against the faulty simulated sensor and checks how each failure reaches the
 * listener. Error answers and broken frames arrive through OnError as a CoMoError whose Type names
 * the fault, while a request that gets no answer ends in OnFail carrying the exception. Each test
 * sends a different command to SdkTestHost.Faulty, and the fault observed depends on which command
 * is sent.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Listeners.Common;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Sdk
{
    /// <summary>
    /// The simulated faulty sensor answers with errors and broken frames.
    /// </summary>
    [Collection(SdkTestHost.Name)]
    public class SdkErrorPathTests
    {
        [Fact]
        public async Task DeviceErrorResponseReachesTheListener()
        {
            var (listener, recorder) = Recorder.Of<ICoMoGenericListener>();

            // An error answer makes the command return null. The CoMoError carries both the fault
            // type and the device's own command error code.
            Assert.Null(await CoMoGenericCommands.Instance.ReadNameplate.ExecuteAsync(await SdkTestHost.DeviceAsync(SdkTestHost.Faulty), listener));

            var error = (CoMoError)recorder.Args("OnError")[0];
            Assert.Equal(CoMoErrorType.ResponseError, error.Type);
            Assert.Equal(CoMoErrorCode.NotPermitted, error.CommandErrorCode);
        }

        [Fact]
        public async Task BusyDeviceIsAskedAgain()
        {
            var (listener, recorder) = Recorder.Of<ICoMoListener>();

            // The value 3.1 can only come back if the command repeats the request after the busy
            // reply, and that busy reply must not be reported through OnError.
            Assert.Equal(3.1f, await CoMoCommands.Instance.ReadBattery.ExecuteAsync(await SdkTestHost.DeviceAsync(SdkTestHost.Faulty), listener));

            Assert.False(recorder.Has("OnError"));
        }

        [Fact]
        public async Task SequenceMismatch()
        {
            var (listener, recorder) = Recorder.Of<ICoMoListener>();

            await CoMoCommands.Instance.ReadFirmware.ExecuteAsync(await SdkTestHost.DeviceAsync(SdkTestHost.Faulty), listener);

            Assert.Equal(CoMoErrorType.SequenceMismatch, ((CoMoError)recorder.Args("OnError")[0]).Type);
        }

        [Fact]
        public async Task PacketSizeConflict()
        {
            var (listener, recorder) = Recorder.Of<ICoMoGenericListener>();

            await CoMoGenericCommands.Instance.ReadConfig.ExecuteAsync(await SdkTestHost.DeviceAsync(SdkTestHost.Faulty), listener);

            Assert.Equal(CoMoErrorType.PacketSizeConflict, ((CoMoError)recorder.Args("OnError")[0]).Type);
        }

        [Fact]
        public async Task UnansweredRequestTimesOut()
        {
            var (listener, recorder) = Recorder.Of<ICoMoListener>();
            // DefaultTimeout is static, so it is shortened to 300 ms only around this call. The
            // finally block puts it back even if the command throws, which keeps other tests on
            // the usual timeout.
            var defaultTimeout = BluetoothTransporter.DefaultTimeout;
            BluetoothTransporter.DefaultTimeout = TimeSpan.FromMilliseconds(300);
            try
            {
                await CoMoCommands.Instance.ReadTime.ExecuteAsync(await SdkTestHost.DeviceAsync(SdkTestHost.Faulty), listener);
            }
            finally
            {
                BluetoothTransporter.DefaultTimeout = defaultTimeout;
            }

            // A missing answer is reported through OnFail rather than OnError, with a
            // TimeoutException as its first argument.
            Assert.IsType<TimeoutException>(recorder.Args("OnFail")[0]);
        }
    }
}
