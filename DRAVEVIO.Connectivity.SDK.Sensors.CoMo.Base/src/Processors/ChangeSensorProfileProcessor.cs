/*
 * Changes the sensor profile through the shared one-byte device config write, using the sensor
 * profile request type, and reports success through OnSensorProfileChanged.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Changes the sensor profile (one byte) and waits for the acknowledgement.
    /// </summary>
    internal class ChangeSensorProfileProcessor : WriteDeviceConfigByteProcessorBase<CoMoSensorProfile, IChangeSensorProfileListener>
    {
        public ChangeSensorProfileProcessor(BluetoothTransporter transporter) : base(transporter, RequestType.SensorProfile, p => p.OnSensorProfileChanged())
        {
        }
    }
}
