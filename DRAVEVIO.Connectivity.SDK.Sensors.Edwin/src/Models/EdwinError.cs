/*
 * Command error recording which sensor failure occurred. ToString renders the enum name after a
 * fixed prefix.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models
{
    public class EdwinError : CommandErrorBase
    {
        public EdwinError(EdwinErrorType type)
        {
            Type = type;
        }

        public EdwinErrorType Type { get; }

        public override string ToString() => $"Sensor error : Type {Type}";
    }
}
