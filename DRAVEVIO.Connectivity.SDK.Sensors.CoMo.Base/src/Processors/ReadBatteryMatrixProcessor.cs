/*
 * Reads the battery monitoring matrix as a multi-frame reply on the operational config channel. It
 * first resolves the firmware version, reading it with an inner firmware processor when none was
 * given. It then writes a read request and collects payloads until a frame marks end of
 * transmission. Finally it decodes the joined bytes using that firmware version.
 */
using System.Collections.Generic;
using System.Linq;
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
    /// Reads the battery monitoring matrix, whose layout depends on the firmware version (read
    /// from the device when not given).
    /// </summary>
    internal class ReadBatteryMatrixProcessor : CoMoProcessor<string, CoMoBatteryMonitoringMatrix, IReadBatteryMatrixListener>
    {
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;
        /// <summary>
        /// Payloads are kept in arrival order, because decoding needs them joined in exactly this
        /// order.
        /// </summary>
        private readonly List<byte[]> _data = new List<byte[]>();
        private int _sequenceNumber;

        public ReadBatteryMatrixProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<CoMoBatteryMonitoringMatrix> ExecuteAsync(string firmwareVersion)
        {
            var firmware = string.IsNullOrWhiteSpace(firmwareVersion) ? await _readFirmwareProcessor.ExecuteCommandAsync() : firmwareVersion;
            // This also catches a blank version returned by the device, before any matrix request
            // is sent.
            if (string.IsNullOrWhiteSpace(firmware))
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.FirmwareVersionCouldNotBeRead));
            }

            var sendData = CoMoRequestFactory.BuildReadRequest(RequestType.BatteryMatrix);
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.OperationalConfigAddress, sendData, OnDataReceivedAsync, this);

            // Example: frames of 20 and 8 bytes are joined into one 28-byte array before decoding.
            var result = CoMoDecoder.DecodeBatteryMonitoringMatrix(_data.SelectMany(p => p).ToArray(), firmware);
            Listeners.DispatchEvents(p => p.OnBatteryRead(result));
            return result;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // Each header is checked against the running sequence number, which then advances once
            // per frame.
            HandleHeaderErrors(header, _sequenceNumber);
            _sequenceNumber.IncrementSequenceNumber();
            _data.Add(payload);
            // True keeps listening. The payload of the end-of-transmission frame has already been
            // stored before false is returned.
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }
    }
}
