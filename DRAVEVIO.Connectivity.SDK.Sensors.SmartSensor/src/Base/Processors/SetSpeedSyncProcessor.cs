/*
 * Writes a speed sync setting to a SmartSensor as a SetSpeedSync request, with the payload built
 * by SmartSensorEncoder; the base class sends it and reports success through OnWritten.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    internal class SetSpeedSyncProcessor : WriteProcessorBase<SmartSensorSpeedSync, ISetSpeedSyncListener>
    {
        public SetSpeedSyncProcessor(BluetoothTransporter transporter) : base(transporter, RequestType.SetSpeedSync)
        {
        }

        /// <summary>
        /// The input model is encoded as given; no range checks are made here.
        /// </summary>
        protected override byte[] Encode(SmartSensorSpeedSync input) => SmartSensorEncoder.EncodeSpeedSync(input);

        protected override void OnWritten(ISetSpeedSyncListener listener) => listener.OnSpeedSyncSet();
    }
}
