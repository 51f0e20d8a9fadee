using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Processors
{
    /// <summary>
    /// Reads the WirelessHART network settings.
    /// </summary>
    internal class ReadWHSettingsProcessor : CoMoProcessor<object, CoMoOGWirelessHartSettings, IReadWHSettingsListener>
    {
        private ByteArrayCollector _collector;
        private CoMoOGWirelessHartSettings _result;
        private int _sequenceNumber;

        public ReadWHSettingsProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<CoMoOGWirelessHartSettings> ExecuteAsync(object data)
        {
            _collector = new ByteArrayCollector(CoMoOGParameters.WirelessHartSettingsSize);
            var sendData = CoMoRequestFactory.BuildReadRequest(CoMoOGParameters.WirelessHartSettingsRequest, 0);
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.OperationalConfigAddress, sendData, OnDataReceivedAsync, this);
            Listeners.DispatchEvents(p => { p.OndWHSettingsReadSuccess(_result); p.OnResult(_result); });
            return _result;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            _collector.Collect(payload);
            if (_collector.IsComplete())
                _result = CoMoOGDecoder.BuildWirelessHartSettings(_collector.GetData());

            HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());
            _sequenceNumber.IncrementSequenceNumber();
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }
    }
}
