/*
 * Sets the device clock from a Unix time in milliseconds. The value is split into whole seconds
 * and a microsecond remainder, encoded as an RTC config and written to the device config
 * characteristic. One reply confirms the write before listeners get OnTimeWriteSuccess.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal class WriteTimeProcessor : CoMoProcessor<long, bool, IWriteTimeListener>
    {
        /// <summary>
        /// Add logic for writing time in a CoMo Device
        /// </summary>
        public WriteTimeProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(long timestampMilliseconds)
        {
            // For example, 5250 ms gives EpochTime 5 and MicroSeconds (5250 % 1000) * 1000 =
            // 250000; the millisecond remainder is scaled to microseconds.
            var rtcConfig = CoMoEncoder.EncodeRtcConfig(
                new ComoRtcConfig
                {
                    EpochTime = (uint)(timestampMilliseconds / 1000),
                    MicroSeconds = (uint)((timestampMilliseconds % 1000) * 1000)
                });

            var sendData = CoMoRequestFactory.BuildWriteRequest(rtcConfig, 0x05, 0x00);
            await Transporter.WriteAndListenSingleNotifyAsync(
                Addresses.DeviceConfigAddress,
                sendData,
                OnAcknowledgementReceivedAsync,
                this);
            // Reached only after the write-and-listen call returns without an exception.
            Listeners.DispatchEvents(listener => listener.OnTimeWriteSuccess());
            return true;
        }

        /// <summary>
        /// Executed when Acknowledgement is received.
        /// </summary>
        /// <param name="header">Data header.</param>
        /// <param name="data">Received data.</param>
        /// <returns>True if successful, False otherwise.</returns>
        private Task<bool> OnAcknowledgementReceivedAsync(byte[] header, byte[] data)
        {
            HandleHeaderErrors(header, 0, true);
            // Unlike the other single-reply writers here, this handler returns true after the
            // header checks.
            return Task.FromResult(true);
        }
    }
}
