/*
 * Callback type that takes a command byte and the raw bytes and completes asynchronously with a
 * bool.
 */
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Extensions
{
    internal delegate Task<bool> OnDataReceivedHandler(byte byteCommand, byte[] rawData);
}
