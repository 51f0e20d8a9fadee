/*
 * Reads a calibration offset of the requested subtype from the sensor and returns it as a
 * CoMoCalibrationOffset. ExecuteAsync sends a read request with command byte 15 and the subtype
 * byte to the device config address, then waits for one notification. OnDataReceivedAsync checks
 * that notification's header and stores its payload in _buffer. ExecuteAsync then decodes _buffer,
 * notifies listeners and returns the result.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal class ReadCalibrationOffsetProcessor:CoMoProcessor<CalibrationOffsetType,CoMoCalibrationOffset,IReadCalibrationOffsetListener>
    {
        /// <summary>
        /// Payload of the received notification; OnDataReceivedAsync writes it, and ExecuteAsync
        /// reads it only after the await below completes.
        /// </summary>
        private byte[] _buffer;

        public ReadCalibrationOffsetProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<CoMoCalibrationOffset> ExecuteAsync(CalibrationOffsetType subType)
        {
            var sendData = CoMoRequestFactory.BuildReadRequest((byte)15, (byte)subType);
            // Decoding must wait for this call, because _buffer is filled by the callback during
            // it.
            await Transporter.WriteAndListenSingleNotifyAsync(Addresses.DeviceConfigAddress, sendData, 
                OnDataReceivedAsync, this);
            var result = new CoMoCalibrationOffset { SubType =subType };

            // The MEMS subtypes decode through the three-axis layout; every other subtype uses the
            // plain offset layout.
            switch (subType) {
                case CalibrationOffsetType.MEMSAccelerometer:
                case CalibrationOffsetType.MEMSMagnetometer:
                    result.MEMSOffset = CoMoDecoder.BuildCalibrationMEMSOffset(_buffer);
                    break;
                default:
                    result.Offset = CoMoDecoder.BuildCalibrationOffset(_buffer);
                    break;
            }
            
            Listeners.DispatchEvents(e => e.OnCalibrationOffsetRead(result));
            return result;
        }


        /// <summary>
        /// Validates the header as sequence 0 of a complete message, then keeps the payload;
        /// returning false asks for no further notifications.
        /// </summary>
        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            HandleHeaderErrors(header,0,true);
            _buffer = payload;
            return Task.FromResult(false);
        }
    }
}
