/*
 * Represents a CoMo sensor failure as a command error: a category plus a code that defaults to
 * NoError, both fixed at construction and shown by ToString.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public class CoMoError : CommandErrorBase
    {
        public CoMoErrorType Type { get; }
        public CoMoErrorCode CommandErrorCode { get; }

        public CoMoError(CoMoErrorType type, CoMoErrorCode commandErrorCode = CoMoErrorCode.NoError)
        {
            Type = type;
            CommandErrorCode = commandErrorCode;
        }

        #region Overrides
        public override string ToString()
        {
            return $"Sensor error : Type {Type}, Code {CommandErrorCode}";
        } 
        #endregion

    }
}
