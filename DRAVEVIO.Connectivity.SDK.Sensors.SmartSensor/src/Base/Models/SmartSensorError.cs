using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    /// <summary>
    /// An error reported by a SmartSensor or found in its answer.
    /// </summary>
    public class SmartSensorError : CommandErrorBase
    {
        public SmartSensorError(SmartSensorErrorType type, SmartSensorErrorCode code = SmartSensorErrorCode.NoError)
        {
            Type = type;
            Code = code;
        }

        public SmartSensorErrorType Type { get; }

        public SmartSensorErrorCode Code { get; }

        /// <summary>
        /// The error of a device's error answer: a refused passkey or a missing log-in is an
        /// authentication failure, any other code a response error.
        /// </summary>
        internal static SmartSensorError FromCode(SmartSensorErrorCode code)
        {
            var isAuthentication = code == SmartSensorErrorCode.WrongPasskey || code == SmartSensorErrorCode.NotAuthenticated;
            return new SmartSensorError(isAuthentication ? SmartSensorErrorType.AuthenticationFailed : SmartSensorErrorType.ResponseError, code);
        }

        public override string ToString() => $"{Type} ({Code})";
    }
}
