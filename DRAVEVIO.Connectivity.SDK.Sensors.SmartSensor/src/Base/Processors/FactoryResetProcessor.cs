/*
 * Factory-resets a SmartSensor by sending a FactoryReset request with no payload and reporting
 * success to listeners.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    internal class FactoryResetProcessor : WriteProcessorBase<object, IFactoryResetListener>
    {
        public FactoryResetProcessor(BluetoothTransporter transporter) : base(transporter, RequestType.FactoryReset)
        {
        }

        /// <summary>
        /// Returns no payload bytes and ignores the input.
        /// </summary>
        protected override byte[] Encode(object input) => null;

        protected override void OnWritten(IFactoryResetListener listener) => listener.OnFactoryReset();
    }
}
