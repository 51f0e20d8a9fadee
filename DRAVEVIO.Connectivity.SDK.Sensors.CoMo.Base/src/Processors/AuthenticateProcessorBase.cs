/*
 * Runs one authentication exchange on the device configuration channel. It hashes the passkey,
 * writes the request, waits for a notification and decodes it into a passkey result. It then
 * reports either success to the listeners or an authentication error. Subclasses only fix the
 * request subtype and the listener callback that signals success.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Sends the passkey as an authentication request of the given subtype. The passkey travels
    /// as its 16-byte hash; the device answers with the request, its reply (0 = accepted) and the
    /// granted role.
    /// </summary>
    internal abstract class AuthenticateProcessorBase<TListener> : CoMoProcessor<string, bool, TListener>
        where TListener : ICoMoProcessorListener
    {
        private readonly byte _subType;
        private readonly Action<TListener> _onSuccess;
        /// <summary>
        /// Set by the notification handler; the exchange must finish before ExecuteAsync reads it.
        /// </summary>
        private CoMoPasskey _result;

        protected AuthenticateProcessorBase(BluetoothTransporter transporter, byte subType, Action<TListener> onSuccess) : base(transporter)
        {
            _subType = subType;
            _onSuccess = onSuccess;
        }

        protected override async Task<bool> ExecuteAsync(string passkey)
        {
            // A null passkey is hashed as an empty string, and the hex digest is turned into bytes
            // for the request.
            var hash = CoMoSensorUtils.CalculateSha1Hash(passkey ?? string.Empty).HexStringToByteArray();
            var sendData = CoMoRequestFactory.BuildWriteRequest(hash, RequestType.Authentication, _subType);
            // OnDataReceivedAsync stores the decoded reply in _result while this call is awaited.
            await Transporter.WriteAndListenSingleNotifyAsync(Addresses.DeviceConfigAddress, sendData, OnDataReceivedAsync, this);

            // A missing result also takes this branch, because null != 0 is true. So no reply
            // counts as a rejected authentication, just like a non-zero reply.
            if (_result?.SensorReply != 0)
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.Auth));
            }

            Listeners.DispatchEvents(_onSuccess);
            return true;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // The payload must hold the three reply fields; a shorter one is reported as an
            // invalid response before anything is decoded.
            if (payload.Length < 3)
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.InvalidResponse));
            }

            HandleHeaderErrors(header, 0, true);
            _result = CoMoDecoder.GetAuthenticationResult(payload);
            // Returning false ends listening after this frame, whereas the multi-frame readers
            // return true to wait for more.
            return Task.FromResult(false);
        }
    }
}
