/*
 * Contract for handing received bytes to an OnDataReceivedHandler, completing with a bool.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Extensions;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base
{
    internal interface IDataReceivedDispatcher
    {
        Task<bool> DispatchDataReceivedAsync(byte[] data, OnDataReceivedHandler dataHandler);
    }
}
