/*
 * Callbacks for TurnOnOff, which report the on or off outcome as a bool beside the shared
 * PIN-blocked and error callbacks.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners
{
    public interface ITurnOnOffListener : ISALTProcessorListener, IDeviceCommandListener<SALTError>
    {
        void OnTurnedOnOff(bool turnedOn);
    }
}
