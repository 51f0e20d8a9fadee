/*
 * Callbacks for ReadNameplate, which deliver a SALTNameplate; errors come through the SALTError
 * listener inherited via ISALTProcessorListener.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners
{
    public interface IReadNameplateListener : ISALTProcessorListener, IFlowEventListener
    {
        void OnReadNameplateSuccess(SALTNameplate nameplate);
    }
}
