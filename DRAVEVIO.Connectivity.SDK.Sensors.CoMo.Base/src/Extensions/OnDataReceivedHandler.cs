/*
 * An async callback that takes header and payload bytes and returns a bool.
 */
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions
{
    internal delegate Task<bool> OnDataReceivedHandler(byte[] header, byte[] payload);
}
