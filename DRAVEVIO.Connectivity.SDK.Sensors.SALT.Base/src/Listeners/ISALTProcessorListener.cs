/*
 * Shared base of every SALT listener: SALTError reports, plus OnPinBlocked with a 16-bit block
 * time.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners
{
    public interface ISALTProcessorListener : IDeviceCommandListener<SALTError>
    {
        void OnPinBlocked(ushort blockTime);
    }
}
