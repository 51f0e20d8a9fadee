/*
 * Reports a failed hand-held exchange as a CommandErrorBase carrying the kind of failure and the
 * device's byte code, which defaults to 0 and which ToString prints beside it.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models
{
    public class HandHeldError : CommandErrorBase
    {
        public HandHeldError(HandHeldErrorType type, byte code = 0)
        {
            Type = type;
            Code = code;
        }

        public HandHeldErrorType Type { get; }

        /// <summary>
        /// The device's error code of a ResponseError.
        /// </summary>
        public byte Code { get; }

        public override string ToString() => $"Hand-held error : Type {Type}, Code {Code}";
    }
}
