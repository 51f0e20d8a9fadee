/*
 * Writes a pump nameplate through the shared operational-config writer, sending it as request type
 * 1.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Processors
{
    internal class WriteNameplateProcessor : WriteOperationalConfigProcessorBase<CoMoPumpNameplateWriteRequest, ICoMoWriteNameplateListener>
    {
        /// <summary>
        /// The request wraps the nameplate, and only its NameplateModel is encoded; listeners learn
        /// of success through OnNameplateWriteSuccess.
        /// </summary>
        public WriteNameplateProcessor(BluetoothTransporter transporter)
            : base(transporter, PumpSensorParameters.NameplateRequestType, request => CoMoPumpEncoder.EncodeNameplate(request.NameplateModel), (p, nameplate) => p.OnNameplateWriteSuccess())
        {
        }
    }
}
