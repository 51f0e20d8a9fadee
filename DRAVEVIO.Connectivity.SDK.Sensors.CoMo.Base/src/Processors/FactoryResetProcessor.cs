using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Resets the data selected by the flag byte to factory state.
    /// </summary>
    internal class FactoryResetProcessor : WriteDeviceConfigByteProcessorBase<CoMoFactoryResetFlag, IFactoryResetListener>
    {
        public FactoryResetProcessor(BluetoothTransporter transporter) : base(transporter, RequestType.FactoryReset, p => p.OnFactoryReset())
        {
        }
    }
}
