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
    /// Sets a new passkey (after a login). The passkey travels as its 16-byte hash; the device answers
    /// with the request, its reply (0 = accepted) and the granted role.
    /// </summary>
    internal class AuthenticateResetProcessor : CoMoProcessor<string, bool, IAuthenticateResetListener>
    {
        private CoMoPasskey _result;

        public AuthenticateResetProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(string passkey)
        {
            var hash = CoMoSensorUtils.CalculateSha1Hash(passkey ?? string.Empty).HexStringToByteArray();
            var sendData = CoMoRequestFactory.BuildWriteRequest(hash, RequestType.Authentication, RequestType.ChangePasskey);
            await Transporter.WriteAndListenSingleNotifyAsync(Addresses.DeviceConfigAddress, sendData, OnDataReceivedAsync, this);

            if (_result?.SensorReply != 0)
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.Auth));
            }

            Listeners.DispatchEvents(p => p.OnAuthenticateResetSuccess());
            return true;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            if (payload.Length < 3)
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.InvalidResponse));
            }

            HandleHeaderErrors(header, 0, true);
            _result = CoMoDecoder.GetAuthenticationResult(payload);
            return Task.FromResult(false);
        }
    }
}
