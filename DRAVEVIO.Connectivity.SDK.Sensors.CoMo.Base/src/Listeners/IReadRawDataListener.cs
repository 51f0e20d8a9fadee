/*
 * The listener type that ReadRawData is declared with. It has start and progress callbacks with
 * current and total counts, and an end callback that hands over a CoMoRawData object rather than a
 * byte array.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IReadRawDataListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        void OnRawDataStart();
        void OnRawDataProgress(int current, int total);
        void OnRawDataEnd(CoMoRawData result);
    }
}
