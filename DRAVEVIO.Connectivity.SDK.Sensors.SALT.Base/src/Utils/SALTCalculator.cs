/*
 * Estimates grease service life and a lubrication schedule from a bearing, its grease, the
 * cartridge size and the operating time. CalculateLubricationParameters runs a fixed chain in
 * which each private step feeds the next: base service life, adjusted service life, operating
 * weeks, grease quantity, lubrication interval, amount per lubrication, and days of operation.
 * CalculateLubricationSchedule runs that chain again and maps the resulting day count onto a
 * recurrence unit and value. The class holds no state, so calls need no particular order.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Calculator;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums.Calculator;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils
{
    public class SALTCalculator
    {
        /// <summary>
        /// Inputs to both public calculations; Bearing and Grease are dereferenced without null
        /// checks.
        /// </summary>
        public class SaltCalculatorRequest
        {
            public SALTBearing Bearing { get; set; }
            public SALTGrease Grease { get; set; }
            public SALTCartridgeSize CartridgeCapacity { get; set; }
            public OperatingTimePerDay OperatingTimePerDay { get; set; }
            public WorkingDaysPerWeek WorkingDaysPerWeek { get; set; }
        }

        /// <summary>
        /// GreaseSchedule carries the step values, cast to uint, so fractional parts are truncated.
        /// </summary>
        public class SaltCalculatorResponse
        {
            public SALTGreaseSchedule GreaseSchedule { get; set; }
            public uint GreaseServiceLife { get; set; }
            public uint AdjustedGSL { get; set; }
        }

        /// <summary>
        /// Days are used as-is up to 63, as whole weeks up to 182, and as months above that. For
        /// example, 100 days gives 14 weeks, 200 days gives 6 months, and 500 days gives 16 months,
        /// capped at 12.
        /// </summary>
        public SALTLubricationSchedule CalculateLubricationSchedule(SaltCalculatorRequest request)
        {
            var greaseSchedule = CalculateLubricationParameters(request).GreaseSchedule;
            var lubricationDays = greaseSchedule.ScheduledDaysOfOperation;

            // Any count under seven, including zero, becomes a seven-day recurrence.
            if (lubricationDays < 7)
            {
                return new SALTLubricationSchedule
                {
                    LubricationRecurrence = SALTLubricationRecurrence.Days,
                    TimeValue = 7
                };
            }

            if (lubricationDays <= 63)
            {
                return new SALTLubricationSchedule
                {
                    LubricationRecurrence = SALTLubricationRecurrence.Days,
                    TimeValue = (byte)lubricationDays
                };
            }

            if (lubricationDays <= 182)
            {
                return new SALTLubricationSchedule
                {
                    LubricationRecurrence = SALTLubricationRecurrence.Weeks,
                    TimeValue = (byte)(lubricationDays / 7)
                };
            }

            return new SALTLubricationSchedule
            {
                LubricationRecurrence = SALTLubricationRecurrence.Months,
                TimeValue = (byte)Math.Min(lubricationDays / 30, 12)
            };
        }

        /// <summary>
        /// The order matters because each call consumes earlier results. For example, adjGsl drives
        /// both opWeeks and the greasing window, and the interval feeds both the amount and the
        /// days.
        /// </summary>
        public SaltCalculatorResponse CalculateLubricationParameters(SaltCalculatorRequest request)
        {
            var bearing = request.Bearing;
            var grease = request.Grease;

            var gsl = GreaseServiceLife(bearing);
            var adjGsl = AdjustedGreaseServiceLife(bearing.BearingShaftOrientation, grease, gsl);
            var opWeeks = OperatingWeeks(request.OperatingTimePerDay, (int)request.WorkingDaysPerWeek, adjGsl);
            var manSpecGreaseQtyHCM = ManufacturerSpecifiedGreaseQuantity(bearing.BearingWidth, bearing.BearingOuterDiameter, opWeeks);
            var manSpecGreasingWindow = ManufacturerSpecifiedGreasingTime(adjGsl, GetOpTimePerDay(request.OperatingTimePerDay));
            var autoIntervalBetweenLubricationDays = AutomaticIntervalBetweenLubricationDays(opWeeks);
            var greaseAmountPerLubrication = GreaseAmountPerSingleLubrication(opWeeks, manSpecGreaseQtyHCM, autoIntervalBetweenLubricationDays);
            var lubricationTimeSeconds = LubricationTimeSeconds(greaseAmountPerLubrication);
            var scheduledDaysOfOperation = ScheduledDaysOfOperation(request.CartridgeCapacity, greaseAmountPerLubrication, autoIntervalBetweenLubricationDays);

            return new SaltCalculatorResponse
            {
                AdjustedGSL = (uint)adjGsl,
                GreaseSchedule = new SALTGreaseSchedule
                {
                    AutomaticIntervalBetweenLubricationsDays = (uint)autoIntervalBetweenLubricationDays,
                    GreaseAmountPerSingleLubricationHCML = (uint)greaseAmountPerLubrication,
                    LubricationTimeSeconds = (uint)lubricationTimeSeconds,
                    ManufacturerSpecifiedGreaseAmount = (uint)manSpecGreaseQtyHCM,
                    ManufacturerSpecifiedGreasingTimeWindowInHours = (uint) manSpecGreasingWindow,
                    OperatingTimeOfBearingInHoursPerDay = request.OperatingTimePerDay,
                    ScheduledDaysOfOperation = (uint)scheduledDaysOfOperation,
                    WorkingDaysTable = request.WorkingDaysPerWeek
                },
                GreaseServiceLife = (uint)gsl
            };
        }

        /// <summary>
        /// Takes the mean of the outer and inner diameters, multiplies it by the nominal speed and
        /// the type factor, and places that product x in an exponential curve that falls as x
        /// grows. For x = 1000, the power term is 1 and the exponential is about 0.00063, giving
        /// roughly 63301.
        /// </summary>
        private double GreaseServiceLife(SALTBearing bearing)
        {
            var bearingTypeFactor = GetBearingTypeFactor(bearing.BearingType);
            var drMean = ((bearing.BearingOuterDiameter + bearing.BearingInnerDiameter) / 2f);
            var x = ((float)bearing.BearingNominalSpeed * drMean * bearingTypeFactor);
            var exponent = Math.Exp(-7.37063 * Math.Pow(x / 1000f, -0.733577));
            var greaseServiceLife = 63342.19 - 64744.25 * exponent;

            return greaseServiceLife;
        }

        /// <summary>
        /// Multiplies the four environment factors, halves the result for a vertical shaft and
        /// quadruples it for synthetic grease. For example, 10000 × 0.7 × 1 × 0.7 × 1 = 4900, which
        /// becomes 2450 when vertical and 9800 when also synthetic.
        /// </summary>
        private double AdjustedGreaseServiceLife(ShaftOrientation orientation, SALTGrease grease, double gsl)
        {
            var dustMoistureFactor = GetDustMoistureFactor(grease.ReductionFactorDustMoisture);
            var shockVibrationFactor = GetShockVibrationFactor(grease.ReductionFactorShockLoadVibration);
            var temperatureFactor = GetTemperatureFactor(grease.ReductionFactorTemperature);
            var highLoadFactor = GetHighLoadFactor(grease.ReductionFactorHighLoad);

            var gslAdjustd = gsl * dustMoistureFactor * shockVibrationFactor * temperatureFactor * highLoadFactor;

            if (orientation == ShaftOrientation.Vertical)
                gslAdjustd = gslAdjustd / 2;

            if (grease.GreaseType == GreaseType.Synthetic)
                gslAdjustd = gslAdjustd * 4;

            return gslAdjustd;
        }

        /// <summary>
        /// Divides the adjusted life by (working days + 1) × hours per day and caps the result at
        /// 52. For example, 2000 / (6 × 8) ≈ 41.67. With 9800 instead of 2000, the cap applies.
        /// </summary>
        private double OperatingWeeks(OperatingTimePerDay hours, int opDays, double adjGsl)
        {
            var opDaysWithFirstDayOfMonth = opDays + 1;
            var opTimePerDay = GetOpTimePerDay(hours);

            var opWeeks = adjGsl / (opDaysWithFirstDayOfMonth * opTimePerDay);

            if (opWeeks > 52) opWeeks = 52;

            return opWeeks;
        }

        /// <summary>
        /// k grows with the natural log of whole operating weeks, and the quantity is outer
        /// diameter × width × k × 1.043 × 100. For example, OD 100, width 25 and 41.67 weeks give a
        /// truncated value of 41, so k ≈ 0.003957 and the quantity ≈ 1031.7.
        /// </summary>
        private double ManufacturerSpecifiedGreaseQuantity(double bearingWidth, double bearingOutDiam, double opWeeks)
        {
            var truncated = Math.Truncate(opWeeks);
            double k;
            // Below one week the log of the truncated value would be the log of zero, so a
            // constant is used. At 1 to 1.99 weeks, ln 1 = 0 gives the same 0.0021.
            if (opWeeks < 1d)
                k = 0.0021;
            else
                k = 0.0005 * Math.Log(truncated) + 0.0021;

            var g = bearingOutDiam * bearingWidth * k;
            double r = 1.043;
            var res = (g * r) * 100;

            return res;
        }

        /// <summary>
        /// Adjusted life divided by daily hours, clamped to 1..365 and then truncated. For example,
        /// 2000 / 8 = 250.
        /// </summary>
        private int ManufacturerSpecifiedGreasingTime(double adjGsl, int operatingHoursOfBearingPerDay)
        {
            return (int)Math.Min(Math.Max(adjGsl / operatingHoursOfBearingPerDay, 1), 365);
        }

        /// <summary>
        /// Daily lubrication under one operating week, weekly otherwise.
        /// </summary>
        private  int AutomaticIntervalBetweenLubricationDays(double opWeeks)
        {
            if (opWeeks < 1)
                return 1;

            return 7;
        }

        /// <summary>
        /// Spreads the quantity over weeks × interval only when weeks exceed 1. At exactly 1 week,
        /// the interval is already 7 but the whole quantity is returned. For example, 1031.7 /
        /// (41.67 × 7) ≈ 3.54.
        /// </summary>
        private double GreaseAmountPerSingleLubrication(double opWeeks, double manSpecGreaseQtyHCM, int autoIntervalBetweenLubs)
        {
            if (opWeeks > 1)
                return manSpecGreaseQtyHCM / (opWeeks * autoIntervalBetweenLubs);


            return manSpecGreaseQtyHCM;
        }

        /// <summary>
        /// Scales the amount by 0.075. For example, 3.54 gives about 0.27, which becomes 0 after
        /// the uint cast in the response.
        /// </summary>
        private double LubricationTimeSeconds(double greaseAmountPerLubrication)
        {
            var f = 0.075;

            var b = greaseAmountPerLubrication;

            var lubTime = f * b;

            return lubTime;
        }

        /// <summary>
        /// Cartridge capacity divided by the amount used per interval. For example, LC250 gives
        /// 25000 / (3.54 × 7) ≈ 1009 days, which the schedule maps to the 12-month cap. An unlisted
        /// size yields 0 days, and the schedule then turns that into 7 days.
        /// </summary>
        private double ScheduledDaysOfOperation(SALTCartridgeSize cartridgeSize, double greaseAmountPerSimgleLubrication, int automaticIntervalBetweenLubricationDays)
        {
            return GetCartridgeCapacityHcmlBy100(cartridgeSize) / (greaseAmountPerSimgleLubrication * automaticIntervalBetweenLubricationDays);
        }

        /// <summary>
        /// Any bearing type other than Ball or Tapered gets factor 8.
        /// </summary>
        private int GetBearingTypeFactor(BearingType bearingType)
        {
            switch (bearingType)
            {
                case BearingType.Ball:
                    return 1;
                case BearingType.Tapered:
                    return 4;
            }

            return 8;
        }

        /// <summary>
        /// Any value other than the three listed falls through to 0.1.
        /// </summary>
        private double GetDustMoistureFactor(ReductionFactorTypes reductionFactorType)
        {
            switch (reductionFactorType)
            {
                case ReductionFactorTypes.None:
                    return 1;
                case ReductionFactorTypes.Moderate:
                    return 0.7;
                case ReductionFactorTypes.Strong:
                    return 0.4;
            }

            return 0.1;
        }

        /// <summary>
        /// Uses the same table as the dust and moisture factor, but it is applied as a separate
        /// multiplier.
        /// </summary>
        private double GetShockVibrationFactor(ReductionFactorTypes reductionFactorType)
        {
            switch (reductionFactorType)
            {
                case ReductionFactorTypes.None:
                    return 1;
                case ReductionFactorTypes.Moderate:
                    return 0.7;
                case ReductionFactorTypes.Strong:
                    return 0.4;
            }

            return 0.1;
        }

        /// <summary>
        /// No temperature value leaves life unreduced; the mildest listed case still multiplies by
        /// 0.7.
        /// </summary>
        private double GetTemperatureFactor(ReductionFactorTemperature reductionFactorTemperature)
        {
            switch (reductionFactorTemperature)
            {
                case ReductionFactorTemperature.SmallerThan75:
                    return 0.7;
                case ReductionFactorTemperature.Between75And85:
                    return 0.4;
            }

            return 0.1;
        }

        /// <summary>
        /// Listed percentages map to 1, 0.7 and 0.4; anything else maps to 0.1.
        /// </summary>
        private double GetHighLoadFactor(ReductionFactorPercentage reductionFactorPercentage)
        {
            switch (reductionFactorPercentage)
            {
                case ReductionFactorPercentage.SmallerThan10:
                    return 1;
                case ReductionFactorPercentage.Between10And15:
                    return 0.7;
                case ReductionFactorPercentage.Between15And25:
                    return 0.4;
            }

            return 0.1;
        }

        /// <summary>
        /// Every value other than the three listed counts as 24 hours.
        /// </summary>
        private int GetOpTimePerDay(OperatingTimePerDay operatingTimePerDay)
        {
            switch (operatingTimePerDay)
            {
                case OperatingTimePerDay.Hours8:
                    return 8;
                case OperatingTimePerDay.Hours12:
                    return 12;
                case OperatingTimePerDay.Hours16:
                    return 16;
                default:
                    return 24;
            }
        }

        /// <summary>
        /// Protected, so derived calculators can reuse the table. Any unlisted cartridge size
        /// returns 0.
        /// </summary>
        protected int GetCartridgeCapacityHcmlBy100(SALTCartridgeSize cartridgeSize)
        {
            switch (cartridgeSize)
            {
                case SALTCartridgeSize.LC500:
                    return 50000;
                case SALTCartridgeSize.LC750:
                    return 75000;
                case SALTCartridgeSize.LC1000:
                    return 100000;
                case SALTCartridgeSize.LC1500:
                    return 150000;
                case SALTCartridgeSize.LC2000:
                    return 200000;
                case SALTCartridgeSize.LC60:
                    return 6000;
                case SALTCartridgeSize.LC120:
                    return 12000;
                case SALTCartridgeSize.LC250:
                    return 25000;
            }

            return 0;
        }
    }
}
