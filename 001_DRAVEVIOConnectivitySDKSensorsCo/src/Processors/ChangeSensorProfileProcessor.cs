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
    /// Changes the sensor profile (one byte) and waits for the acknowledgement.
    /// </summary>
    internal class ChangeSensorProfileProcessor : CoMoProcessor<CoMoSensorProfile, bool, IChangeSensorProfileListener>
    {
        public ChangeSensorProfileProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(CoMoSensorProfile data)
        {
            var sendData = CoMoRequestFactory.BuildWriteRequest(new[] { (byte)data }, RequestType.SensorProfile, 0);
            await Transporter.WriteAndListenSingleNotifyAsync(Addresses.DeviceConfigAddress, sendData, OnAcknowledgementReceivedAsync, this);
            Listeners.DispatchEvents(p => p.OnSensorProfileChanged());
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
