/*
 * Carries the bearing data used as calculator input: identification, type, dimensions, nominal
 * speed and shaft orientation. These are plain settable properties with no validation, so unset
 * values keep their defaults.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums.Calculator;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Calculator
{
    public class SALTBearing
    {
        public uint BearingPartNumber { get; set; }
        public BearingType BearingType { get; set; }
        public float BearingOuterDiameter { get; set; }
        public float BearingInnerDiameter { get; set; }
        public float BearingWidth { get; set; }
        public uint BearingNominalSpeed { get; set; }
        public ShaftOrientation BearingShaftOrientation { get; set; }
    }
}
