/*
 * Options for hardware sync and battery reading; each field is nullable, so a caller can leave it
 * unset.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public class CoMoHwSyncBatteryReadRequest
    {
        public ushort? StartTime { get; set; }

        public byte? HwSync { get; set; }

        public byte? BatteryRead { get; set; }
    }
}
