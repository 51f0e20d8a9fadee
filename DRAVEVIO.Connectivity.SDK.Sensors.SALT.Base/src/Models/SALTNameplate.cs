/*
 * Holds a cartridge size together with its lubrication schedule.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models
{
    public class SALTNameplate
    {
        public SALTCartridgeSize CartridgeSize { get; set; }

        public SALTLubricationSchedule LubricationSchedule { get; set; }
    }
}
