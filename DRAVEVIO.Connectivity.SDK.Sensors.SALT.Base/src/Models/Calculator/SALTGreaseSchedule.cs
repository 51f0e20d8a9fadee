/*
 * Holds the manufacturer's greasing amount and time window, the automatic lubrication interval,
 * the per-lubrication amount and duration, and the bearing's operating time and working days. They
 * are plain settable properties with no validation or derived values, so unset numbers stay zero.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums.Calculator;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Calculator
{
    public class SALTGreaseSchedule
    {
        public uint ManufacturerSpecifiedGreaseAmount { get; set; }
        public uint ManufacturerSpecifiedGreasingTimeWindowInHours { get; set; }
        public uint  AutomaticIntervalBetweenLubricationsDays { get; set; }
        public uint GreaseAmountPerSingleLubricationHCML { get; set; }
        public uint LubricationTimeSeconds { get; set; }
        public OperatingTimePerDay OperatingTimeOfBearingInHoursPerDay { get; set; }
        public uint ScheduledDaysOfOperation { get; set; }
        public WorkingDaysPerWeek WorkingDaysTable { get; set; }

    }
}
