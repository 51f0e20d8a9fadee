using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    /// <summary>
    /// Runs requests on the command channel in the layout of Frame: raises the device's error
    /// answers and broken answers, and asks again while the device is busy.
    /// </summary>
    internal abstract class SmartSensorProcessor<TInput, TOutput, TListener> : ProcessorBase<TInput, TOutput, TListener, SmartSensorError>
        where TListener : ISmartSensorProcessorListener
    {
        protected SmartSensorProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        /// <summary>
        /// Sends the request and returns the payloads of its answer packets joined, up to the one
        /// marked last; onPacket sees the payload gathered so far after each packet.
        /// </summary>
        protected async Task<byte[]> RequestAsync(byte requestType, byte[] payload = null, Action<byte[]> onPacket = null)
        {
            var collected = new List<byte>();
            var sequence = 0;
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.Command, Frame.BuildRequest(requestType, payload), received =>
            {
                if (received.Length < Frame.HeaderSize || received[0] != requestType)
                    ThrowErrorEvents(new SmartSensorError(SmartSensorErrorType.InvalidResponse));
                var flags = received[1];
                if ((flags & Frame.ErrorFlag) != 0)
                    ThrowErrorEvents(SmartSensorError.FromCode((SmartSensorErrorCode)received.ElementAtOrDefault(Frame.HeaderSize)));
                if (Frame.GetSequence(flags) != sequence++ % 16)
                    ThrowErrorEvents(new SmartSensorError(SmartSensorErrorType.SequenceMismatch));
                collected.AddRange(received.Skip(Frame.HeaderSize));
                onPacket?.Invoke(collected.ToArray());
                return Task.FromResult((flags & Frame.LastFlag) == 0);
            });
            return collected.ToArray();
        }

        protected override bool HandleExceptionToRetry(Exception exception)
        {
            return exception is SensorErrorException { Error: SmartSensorError { Code: SmartSensorErrorCode.Busy } };
        }

        protected override Task CancelAsync() => Transporter.StopListenCharacteristicAsync(Addresses.Command.ListenAddress, false);
    }
}
