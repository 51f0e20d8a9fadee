using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base
{
    // A mechanism to break the dependecy between processors.
    internal interface IDataReceivedDispatcher
    {
        /// <summary>
        /// Returns a task whose result is a bool; the data is passed to the given handler instead
        /// of a processor type.
        /// </summary>
        Task<bool> DispatchDataReceivedAsync(byte[] data, OnDataReceivedHandler dataHandler);
    }
}
