/*
 * Wraps single variable reads and writes on a SALT sensor so that other processors can chain them;
 * each call builds a fresh processor on the given transporter.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Internal;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Internal;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Extensions
{
    /// <summary>
    /// Reads or writes one device variable through its own processor; errors are thrown.
    /// </summary>
    internal static class VariableExtensions
    {
        public static Task<string> ReadVariableAsync(this BluetoothTransporter transporter, SALTVariableType variableType)
        {
            // A new ReadVariableProcessor is made for each call, so no state is shared between
            // reads; the value comes back as a string.
            return new ReadVariableProcessor(transporter).ExecuteCommandAsync(new SALTReadVariableRequest(variableType), true);
        }

        public static Task<bool> WriteVariableAsync(this BluetoothTransporter transporter, SALTVariableType variableType, byte variableLength, string variableValue)
        {
            // The caller supplies the byte length that matches the encoded value, as
            // WriteCartridgeInfoProcessor does with its length constants.
            return new WriteVariableProcessor(transporter).ExecuteCommandAsync(new SALTWriteVariableRequest(variableType, variableLength, variableValue), true);
        }
    }
}
