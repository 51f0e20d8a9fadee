using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Switches the device to another operating mode (one byte) and waits for its acknowledgement.
    /// </summary>
    internal class ChangeOperatingModeProcessor : CoMoProcessor<CoMoOperatingMode, bool, IChangeOperatingModeListener>
    {
        public ChangeOperatingModeProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(CoMoOperatingMode data)
        {
            var sendData = CoMoRequestFactory.BuildWriteRequest(new[] { (byte)data }, RequestType.OperatingMode, 0);
            await Transporter.WriteAndListenSingleNotifyAsync(Addresses.DeviceConfigAddress, sendData, OnAcknowledgementReceivedAsync, this);
            Listeners.DispatchEvents(p => p.OnOperatingModeChanged());
            return true;
        }

        private Task<bool> OnAcknowledgementReceivedAsync(byte[] header, byte[] payload)
        {
            // The device answers with a single complete packet.
            HandleHeaderErrors(header, 0, true);
            return Task.FromResult(false);
        }
    }
}
