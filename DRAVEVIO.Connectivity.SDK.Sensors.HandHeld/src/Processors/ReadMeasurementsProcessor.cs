/*
 * Starts a measurement by handing the start write to ListenAsync as a delegate, then polls until
 * that listen task completes. Meanwhile OnFrame turns each incoming frame into listener events and
 * assembles the final record into _measurement, which ExecuteAsync reports and returns once the
 * listen ends. Next-state requests travel through the caller's request object, which the loop
 * reads and clears.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors
{
    /// <summary>
    /// Runs a guided measurement: starts it, passes on the device's states, temperatures and
    /// battery level, asks for the next state whenever the request's flag is set, and ends with
    /// the measurement record.
    /// </summary>
    internal class ReadMeasurementsProcessor : HandHeldProcessor<HandHeldMeasurementRequest, HandHeldMeasurement, IReadMeasurementsListener>
    {
        /// <summary>
        /// Longest wait between two checks of IsNextStateRequested while the listen runs.
        /// </summary>
        private static readonly TimeSpan PollInterval = TimeSpan.FromMilliseconds(100);
        /// <summary>
        /// Written by OnFrame when the record completes; read by ExecuteAsync after the listen
        /// ends.
        /// </summary>
        private HandHeldMeasurement _measurement;

        public ReadMeasurementsProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<HandHeldMeasurement> ExecuteAsync(HandHeldMeasurementRequest request)
        {
            // Payload is the request type byte followed by 1 or 0 for continuous temperature
            // measurement, since Convert.ToByte maps true to 1.
            var start = HandHeldRequestFactory.Build(HandHeldParameters.MeasurementType, HandHeldParameters.MeasurementStart, true,
                new[] { (byte)request.Type, Convert.ToByte(request.EnableContinuousTemperatureMeasurement) });
            // Not awaited here, so the loop can send next-state frames while frames still arrive;
            // the listen is bounded by MeasurementTimeout.
            var measuring = ListenAsync(() => WriteAsync(start), OnFrame, HandHeldParameters.MeasurementTimeout);
            while (!measuring.IsCompleted)
            {
                if (request.IsNextStateRequested)
                {
                    // Cleared before the write, so a request raised while the write is in flight
                    // stays set for the next pass rather than being lost.
                    request.IsNextStateRequested = false;
                    await WriteAsync(HandHeldRequestFactory.Build(HandHeldParameters.MeasurementType, HandHeldParameters.MeasurementNextState, true));
                }
                // WhenAny returns on whichever finishes first, so a finished listen ends the loop
                // at once and a pending flag is seen within about 100 ms; WhenAny does not throw
                // when the listen fails.
                await Task.WhenAny(measuring, Task.Delay(PollInterval));
            }
            // Awaiting the finished task rethrows any exception it ended with, before the success
            // event is raised.
            await measuring;
            Listeners.DispatchEvents(p => p.OnReadMeasurementSuccess(_measurement));
            return _measurement;
        }

        /// <summary>
        /// Answers true for every frame except the one that completes the record.
        /// </summary>
        private bool OnFrame(byte header, byte subType, byte[] payload)
        {
            switch (subType)
            {
                case HandHeldParameters.MeasurementState:
                    var state = HandHeldCodec.DecodeState(payload);
                    Listeners.DispatchEvents(p => p.OnStateRead(state));
                    return true;
                case HandHeldParameters.MeasurementTemperature:
                    // Payload bytes 0 and 1 hold a half-precision value, widened to float.
                    var temperature = new ObjectTemperature { Temperature = (float)BitConverter.ToHalf(payload, 0) };
                    Listeners.DispatchEvents(p => p.OnTemperatureRead(temperature));
                    return true;
                case HandHeldParameters.MeasurementBattery:
                    Listeners.DispatchEvents(p => p.OnBatteryPercentageRead(payload[0]));
                    return true;
                case HandHeldParameters.MeasurementRecord:
                    // CollectRecord yields null while the record is still incomplete, so partial
                    // frames keep the listen going and only a full record is decoded.
                    var record = CollectRecord(header, payload, HandHeldParameters.MeasurementSize);
                    if (record != null)
                        _measurement = HandHeldCodec.DecodeMeasurement(record);
                    return record == null;
                default:
                    // Unknown subtypes raise no event and answer true, so they never end the
                    // measurement.
                    return true;
            }
        }
    }
}
