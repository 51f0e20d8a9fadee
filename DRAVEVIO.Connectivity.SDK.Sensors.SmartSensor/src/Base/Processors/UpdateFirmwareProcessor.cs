/*
 * Sends a firmware file to the sensor in a fixed order: a start request with the total size,
 * offset-prefixed data pieces, then verify and apply. Every request is awaited before the next one
 * is sent. Listeners get a progress event after each piece and a state event before verify, before
 * apply and at the end.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    /// <summary>
    /// Sends an OTAU file: announces its size, sends it in pieces that each carry their offset
    /// (uint32) and are acknowledged, then has the sensor verify and apply it.
    /// </summary>
    internal class UpdateFirmwareProcessor : SmartSensorProcessor<SmartSensorFirmware, bool, IUpdateFirmwareListener>
    {
        /// <summary>
        /// Size of the uint32 offset placed in front of every data piece.
        /// </summary>
        private const int OffsetSize = 4;

        public UpdateFirmwareProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(SmartSensorFirmware firmware)
        {
            var file = firmware?.FileContent;
            if (OtauUtils.DecodeFileHeader(file) == null)
                ThrowErrorEvents(new SmartSensorError(SmartSensorErrorType.InvalidParameter));

            await RequestAsync(RequestType.FirmwareStart, BitConverter.GetBytes((uint)file.Length));
            // The piece size is what one MTU leaves after the ATT overhead, the frame header and
            // the offset prefix, so the prefix and the piece fit in one packet.
            var pieceSize = Transporter.ConnectionMTU - Frame.AttOverhead - Frame.HeaderSize - OffsetSize;
            for (var offset = 0; offset < file.Length; offset += pieceSize)
            {
                // The offset goes first, in BitConverter's platform byte order. On the last piece
                // Take returns only the bytes that remain.
                var piece = BitConverter.GetBytes((uint)offset).Concat(file.Skip(offset).Take(pieceSize)).ToArray();
                await RequestAsync(RequestType.FirmwareData, piece);
                // With a pieceSize of 200 and a 450-byte file, progress reports 200, then 400,
                // then 450 rather than 600.
                var sent = Math.Min(offset + pieceSize, file.Length);
                Listeners.DispatchEvents(p => p.OnFirmwareProgress(sent, file.Length));
            }

            Listeners.DispatchEvents(p => p.OnFirmwareVerifing());
            await RequestAsync(RequestType.FirmwareVerify);
            Listeners.DispatchEvents(p => p.OnFirmwareUpdating());
            await RequestAsync(RequestType.FirmwareApply);
            Listeners.DispatchEvents(p => p.OnFirmwareUpdateComplete());
            return true;
        }
    }
}
