/*
 * Sends one calibration offset to the CoMo device and waits for its acknowledgement. The offset is
 * encoded either from a single scalar value or from a MEMS offset structure, then wrapped in a
 * write request tagged with the offset subtype. The request goes to the device configuration
 * address, and the single reply notification's header is checked for errors before listeners are
 * told the offset was written.
 */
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
    /// Writes a calibration offset. 
    /// </summary>
    internal class WriteCalibrationOffsetProcessor : CoMoProcessor<CoMoCalibrationOffset, bool, IWriteCalibrationOffsetListener>
    {
        public WriteCalibrationOffsetProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(CoMoCalibrationOffset data)
        {
            byte[] payload = null;

            // A scalar Offset wins when both values are set; if neither is set, the request is
            // reported as InvalidRequest.
            if (data.Offset.HasValue)
                payload = CoMoEncoder.EncodeCalibrationOffset(data.Offset.Value);
            else if (data.MEMSOffset != null)
            {
                payload = CoMoEncoder.EncodeCalibrationOffset(data.MEMSOffset);
            }
            else
                ThrowErrorEvents(new CoMoError(CoMoErrorType.InvalidRequest));

            // The subtype enum is cast to a byte so the device can tell which calibration value
            // the payload targets.
            var sendData = CoMoRequestFactory.BuildWriteRequest(payload, 15, (byte)data.SubType);

            // Waits for one notification on the config address, which is handed to
            // OnAcknowledgementReceivedAsync.
            await Transporter.WriteAndListenSingleNotifyAsync(Addresses.DeviceConfigAddress, sendData, OnAcknowledgementReceivedAsync, this);

            Listeners.DispatchEvents(e => e.OnCalibrationOffsetWritten());

            return true;
        }

        /// <summary>
        /// Only the reply header is inspected; the data bytes are ignored, and the result is true
        /// once the header check returns.
        /// </summary>
        private Task<bool> OnAcknowledgementReceivedAsync(byte[] header, byte[] data)
        {
            HandleHeaderErrors(header, 0, true);

            return Task.FromResult(true);
        }
    }
}
