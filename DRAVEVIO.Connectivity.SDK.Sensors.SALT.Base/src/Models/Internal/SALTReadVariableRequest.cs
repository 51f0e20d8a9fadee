/*
 * Names the sensor variable to read; the read processor checks the type in the reply against it
 * and rejects a mismatch.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Internal
{
    internal class SALTReadVariableRequest
    {
        public SALTReadVariableRequest(SALTVariableType variableType)
        {
            VariableType = variableType;
        }

        public SALTVariableType VariableType { get; set; }
    }
}
