/*
 * Named firmware versions compared through EdwinVersion ordering. For example,
 * ReadSettingsProcessor gates on Ver4_0_0 and the self-test decoder on Ver3_2_8.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants
{
    public static class FirmwareVersions
    {
        public static readonly EdwinVersion Ver2019_04_03_2 = (EdwinVersion)"2019.04.03.2";

        public static readonly EdwinVersion Ver3_2_8 = (EdwinVersion)"3.2.8";

        public static readonly EdwinVersion Ver4_0_0 = (EdwinVersion)"4.0.0";
    }
}
