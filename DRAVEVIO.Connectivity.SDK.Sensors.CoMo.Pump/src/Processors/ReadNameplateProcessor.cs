/*
 * Reads the pump nameplate through the shared nameplate reader, set to the pump's request type,
 * record size and decoder.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Processors
{
    internal class ReadNameplateProcessor : ReadNameplateProcessorBase<CoMoPumpNameplateReadRequest, CoMoPumpNameplate>
    {
        /// <summary>
        /// Type 1 on the operational channel, a 51-byte record, decoded by
        /// CoMoPumpDecoder.BuildNameplate.
        /// </summary>
        public ReadNameplateProcessor(BluetoothTransporter transporter)
            : base(transporter, PumpSensorParameters.NameplateRequestType, PumpSensorParameters.NameplateSize, CoMoPumpDecoder.BuildNameplate)
        {
        }
    }
}
