/*
 * Holds grease type, base and adjusted service life, and reduction factors as plain properties.
 * Nothing here derives AdjustedGreaseServiceLife from the others, so each value is exactly what
 * the caller sets.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums.Calculator;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Calculator
{
    public class SALTGrease
    {
        public GreaseType GreaseType { get; set; }
        public uint GreaseServiceLife { get; set; }
        public uint AdjustedGreaseServiceLife { get; set; }
        public ReductionFactorTypes ReductionFactorDustMoisture { get; set; }
        public ReductionFactorTypes ReductionFactorShockLoadVibration { get; set; }
        public ReductionFactorPercentage ReductionFactorHighLoad { get; set; }
        public ReductionFactorTemperature ReductionFactorTemperature { get; set; }
    }
}
