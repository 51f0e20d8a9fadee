using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Switches the device to another operating mode (one byte) and waits for its acknowledgement.
    /// </summary>
    internal class ChangeOperatingModeProcessor : WriteDeviceConfigByteProcessorBase<CoMoOperatingMode, IChangeOperatingModeListener>
    {
        public ChangeOperatingModeProcessor(BluetoothTransporter transporter) : base(transporter, RequestType.OperatingMode, p => p.OnOperatingModeChanged())
        {
        }
    }
}
