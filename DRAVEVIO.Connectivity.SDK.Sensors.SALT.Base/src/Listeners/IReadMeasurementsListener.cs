/*
 * Callbacks for ReadMeasurements; because this interface inherits the firmware and self-test
 * listeners, an implementer must also handle OnFirmwareRead and OnSelfTestRead.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners
{
    public interface IReadMeasurementsListener : ISALTProcessorListener,
                                                 IReadFirmwareListener,
                                                 IReadSelfTestListener
    {
        void OnMeasurementsRead(SALTMeasurementsResponse measurement);
    }
}
