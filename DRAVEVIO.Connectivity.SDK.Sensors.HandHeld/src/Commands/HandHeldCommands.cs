/*
 * Exposes the hand-held's commands from one shared Instance; the private constructor keeps it the
 * only object. Each property calls New with the processor type that carries the command out, on
 * every read. It then casts the result to a HandHeldCommand whose generic arguments fix the
 * listener, input and output types.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Commands
{
    /// <summary>
    /// Command set of the hand-held measuring device.
    /// </summary>
    public class HandHeldCommands : CommandsBase
    {
        public HandHeldCommand<IReadNameplateListener, object, HandHeldNameplate> ReadNameplate => (HandHeldCommand<IReadNameplateListener, object, HandHeldNameplate>)New(typeof(ReadNameplateProcessor));

        public HandHeldCommand<IWriteNameplateListener, HandHeldNameplate, bool> WriteNameplate => (HandHeldCommand<IWriteNameplateListener, HandHeldNameplate, bool>)New(typeof(WriteNameplateProcessor));

        /// <summary>
        /// While this command runs, the processor keeps reading the request's IsNextStateRequested
        /// flag, so the caller can set it on the same request object.
        /// </summary>
        public HandHeldCommand<IReadMeasurementsListener, HandHeldMeasurementRequest, HandHeldMeasurement> ReadMeasurements => (HandHeldCommand<IReadMeasurementsListener, HandHeldMeasurementRequest, HandHeldMeasurement>)New(typeof(ReadMeasurementsProcessor));

        /// <summary>
        /// WriteRTCProcessor turns the DateTime into Unix seconds before sending it.
        /// </summary>
        public HandHeldCommand<IWriteRTCListener, DateTime, bool> WriteRTC => (HandHeldCommand<IWriteRTCListener, DateTime, bool>)New(typeof(WriteRTCProcessor));

        public HandHeldCommand<ITurnOffListener, object, bool> TurnOff => (HandHeldCommand<ITurnOffListener, object, bool>)New(typeof(TurnOffProcessor));

        private HandHeldCommands() { }

        public static readonly HandHeldCommands Instance = new HandHeldCommands();
    }
}
