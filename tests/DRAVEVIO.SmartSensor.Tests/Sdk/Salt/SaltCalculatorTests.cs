/*
 * Checks SALTCalculator.CalculateLubricationSchedule for one large horizontal ball bearing running
 * 24 hours a day, seven days a week, varying only the cartridge.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Calculator;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums.Calculator;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Sdk.Salt
{
    public class SaltCalculatorTests
    {
        /// <summary>
        /// Expected outcomes per cartridge: LC60 gives the one-week floor of 7 days, LC500 stays in
        /// days at 37, and LC2000 is given in weeks (21), as the test name ties weeks to schedules
        /// from 64 days.
        /// </summary>
        [Theory]
        [InlineData(SALTCartridgeSize.LC60, SALTLubricationRecurrence.Days, 7)]
        [InlineData(SALTCartridgeSize.LC500, SALTLubricationRecurrence.Days, 37)]
        [InlineData(SALTCartridgeSize.LC2000, SALTLubricationRecurrence.Weeks, 21)]
        public void ScheduleIsAtLeastAWeekAndInWeeksFrom64Days(SALTCartridgeSize cartridge, SALTLubricationRecurrence recurrence, int timeValue)
        {
            var schedule = new SALTCalculator().CalculateLubricationSchedule(new SALTCalculator.SaltCalculatorRequest
            {
                Bearing = new SALTBearing { BearingType = BearingType.Ball, BearingOuterDiameter = 420, BearingInnerDiameter = 300, BearingWidth = 118, BearingNominalSpeed = 1500, BearingShaftOrientation = ShaftOrientation.Horizontal },
                Grease = new SALTGrease(),
                CartridgeCapacity = cartridge,
                OperatingTimePerDay = OperatingTimePerDay.Hours24,
                WorkingDaysPerWeek = WorkingDaysPerWeek.Seven
            });

            // TimeValue is cast to int before the tuple comparison.
            Assert.Equal((recurrence, timeValue), (schedule.LubricationRecurrence, (int)schedule.TimeValue));
        }
    }
}
