/*
 * Sensor error made of an error category and an optional code string; the PIN path fills the code
 * with the PIN status name. ToString reports only the category, so the code must be read from the
 * property.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models
{
    public class SALTError : CommandErrorBase
    {
        public SALTErrorType Type { get; }
        public string Code { get; }

        public SALTError(SALTErrorType type, string code = default)
        {
            Type = type;
            Code = code;
        }

        public override string ToString()
        {
            return $"Sensor error : Type {Type}";
        }
    }
}
