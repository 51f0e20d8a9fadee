/*
 * Extends the read request with a length byte and a text value for a write; both are stored as
 * given and handed to the request factory by the write processor.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Internal
{
    internal class SALTWriteVariableRequest : SALTReadVariableRequest
    {
        public SALTWriteVariableRequest(SALTVariableType variableType, byte variableLength, string variableValue) : base(variableType)
        {
            VariableLength = variableLength;
            VariableValue = variableValue;
        }

        public byte VariableLength { get; set; }

        public string VariableValue { get; set; }
    }
}
