/*
 * Reads the motor nameplate through the shared nameplate reader, set to the motor's request type,
 * record size and decoder.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Processors
{
    internal class ReadNameplateProcessor : ReadNameplateProcessorBase<object, CoMoMotorNameplate>
    {
        /// <summary>
        /// Type 1 on the operational channel, a 108-byte record, decoded by
        /// CoMoMotorDecoder.BuildNameplate.
        /// </summary>
        public ReadNameplateProcessor(BluetoothTransporter transporter)
            : base(transporter, MotorSensorParameters.NameplateRequestType, MotorSensorParameters.NameplateSize, CoMoMotorDecoder.BuildNameplate)
        {
        }
    }
}
