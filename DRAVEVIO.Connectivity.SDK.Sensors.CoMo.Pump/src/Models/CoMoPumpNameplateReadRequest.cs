/*
 * Nameplate read input; ReadMeasurementsProcessor fills it with the firmware version.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models
{
    public class CoMoPumpNameplateReadRequest
    {
        public string FirmwareVersion { get; set; }
    }
}
