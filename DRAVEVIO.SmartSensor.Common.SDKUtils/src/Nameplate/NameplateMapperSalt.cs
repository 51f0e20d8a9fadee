/*
 * Converts between the SALT sensor's nameplate model and the generic NameplateData property
 * collection, and builds a SaltCalculatorRequest from that collection. Map(SALTNameplate) turns
 * only the cartridge capacity into a property and keeps the original model in SensorData.
 * Map(NameplateData) writes edited values back into that stored model, or into a new one if none
 * is there. Enum fields go through static enum-to-label dictionaries, and each dictionary is
 * passed to both CreateProperty and GetEnumValue, so one table governs both directions for its
 * key. The key strings used by the writing and reading sides must match exactly.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Calculator;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums.Calculator;
using static DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils.SALTCalculator;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate.Base;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate
{
    public class NameplateMapperSalt : INameplateMapper<SALTNameplate>
    {
        /// <summary>
        /// Returns null for a null nameplate rather than an empty collection, so callers must check
        /// the result.
        /// </summary>
        public NameplateData Map(SALTNameplate sensorNameplate)
        {
            if (sensorNameplate == null)
            {
                return null;
            }

            // Only the cartridge capacity becomes an editable property here; every other SALT
            // field, including the lubrication schedule, is carried only through SensorData.
            var NameplateData = new NameplateData
            {
                    NameplateMapperHelpers.CreateProperty("SALT_cartridgeCapacity", sensorNameplate.CartridgeSize, _cartridgeCapacityMap)
            };
            // Keeping the source object lets the reverse Map update it in place, so fields this
            // mapper never exposes as properties survive a round trip.
            NameplateData.SensorData = sensorNameplate;

            return NameplateData;
        }

        public SALTNameplate Map(NameplateData nameplateData)
        {
            // Requires a non-null nameplateData, since SensorData is read directly. When
            // SensorData holds a SALTNameplate, that instance is reused, so the returned object
            // may be the one handed to the forward Map and is changed in place. Any other or
            // missing SensorData yields a new instance that carries only the fields set below.
            var sensorNameplate = (nameplateData.SensorData as SALTNameplate) ?? new SALTNameplate();

            sensorNameplate.CartridgeSize = NameplateMapperHelpers.GetEnumValue<SALTCartridgeSize>("SALT_cartridgeCapacity", nameplateData, _cartridgeCapacityMap);

            // The discharge period value and its unit are read from keys that the forward Map does
            // not create, so their values come from whatever filled nameplateData.
            byte dischargeValue = NameplateMapperHelpers.GetByteValue("SALT_bearingDischargePeriodValue", nameplateData);

            SALTLubricationRecurrence dischargeValueType = NameplateMapperHelpers.GetEnumValue<SALTLubricationRecurrence>("SALT_bearingDischargePeriodValueType", nameplateData, _bearingDischargePeriodMap);

            // A period in days is raised to a floor of 7 days, while weeks and months pass through
            // unchanged. For example, 3 days becomes 7 days, 10 days stays 10 days, and 3 weeks
            // stays 3 weeks. The schedule object is always replaced here, never edited.
            sensorNameplate.LubricationSchedule = (dischargeValueType == SALTLubricationRecurrence.Days && dischargeValue < 7) ?
                new SALTLubricationSchedule
                {
                    TimeValue = 7,
                    LubricationRecurrence = SALTLubricationRecurrence.Days
                }
                : new SALTLubricationSchedule
                {
                    TimeValue = dischargeValue,
                    LubricationRecurrence = dischargeValueType
                };

            return sensorNameplate;
        }

        /// <summary>
        /// Builds the calculator input only from properties in nameplateData and ignores
        /// SensorData, so it also works on a collection that Map never produced. Each field is
        /// looked up by its own key. Bearing and grease values go into nested objects, while
        /// cartridge capacity, hours per day and working days sit on the request itself.
        /// </summary>
        public SaltCalculatorRequest MapToCalculatorRequest(NameplateData nameplateData)
        {
            return new SaltCalculatorRequest()
            {
                Bearing = new SALTBearing()
                {
                    BearingPartNumber = NameplateMapperHelpers.GetUIntValue("SALT_bearingPartNumber", nameplateData),
                    BearingType = NameplateMapperHelpers.GetEnumValue<BearingType>("SALT_bearingType", nameplateData, _bearingTypeMap),
                    BearingOuterDiameter = NameplateMapperHelpers.GetFloatValue("SALT_bearingOuterDiameter", nameplateData),
                    BearingInnerDiameter = NameplateMapperHelpers.GetFloatValue("SALT_bearingInnerDiameter", nameplateData),
                    BearingWidth = NameplateMapperHelpers.GetFloatValue("SALT_bearingWidth", nameplateData),
                    BearingNominalSpeed = NameplateMapperHelpers.GetUIntValue("SALT_bearingNominalSpeed", nameplateData),
                    BearingShaftOrientation = NameplateMapperHelpers.GetEnumValue<ShaftOrientation>("SALT_bearingShaftOrientation", nameplateData, _shaftOrientationMap)
                },
                Grease = new SALTGrease()
                {
                    GreaseType = NameplateMapperHelpers.GetEnumValue<GreaseType>("SALT_greaseType", nameplateData, _greaseTypeMap),
                    GreaseServiceLife = NameplateMapperHelpers.GetUIntValue("SALT_greaseServiceLife", nameplateData),
                    AdjustedGreaseServiceLife = NameplateMapperHelpers.GetUIntValue("SALT_adjustedGreaseServiceLife", nameplateData),
                    ReductionFactorDustMoisture = NameplateMapperHelpers.GetEnumValue<ReductionFactorTypes>("SALT_reductionFactorDustAndMoisture10x", nameplateData, _reductionFactorTypeMap),
                    ReductionFactorShockLoadVibration = NameplateMapperHelpers.GetEnumValue<ReductionFactorTypes>("SALT_reductionFactorShockLoadAndVibration10x", nameplateData, _reductionFactorTypeMap),
                    ReductionFactorHighLoad = NameplateMapperHelpers.GetEnumValue<ReductionFactorPercentage>("SALT_reductionFactorHighLoad10x", nameplateData, _reductionFactorPercentageMap),
                    ReductionFactorTemperature = NameplateMapperHelpers.GetEnumValue<ReductionFactorTemperature>("SALT_reductionFactorTemperature10x", nameplateData, _reductionFactorTemperatureMap)
                },
                CartridgeCapacity = NameplateMapperHelpers.GetEnumValue<SALTCartridgeSize>("SALT_cartridgeCapacity", nameplateData, _cartridgeCapacityMap),
                OperatingTimePerDay = NameplateMapperHelpers.GetEnumValue<OperatingTimePerDay>("SALT_operatingTimeOfBearingInHoursPerDay", nameplateData, _operatingHoursMap),
                WorkingDaysPerWeek = NameplateMapperHelpers.GetEnumValue<WorkingDaysPerWeek>("SALT_workingDaysTable", nameplateData, _workingDaysMap),
            };
        }

        /// <summary>
        /// Each table below pairs an enum value with a label. It is handed to the helpers both when
        /// a property is created and when an enum is read back, so editing a label affects both
        /// paths for every key that uses the table.
        /// </summary>
        private static readonly Dictionary<BearingType, string> _bearingTypeMap = new Dictionary<BearingType, string>()
        {
            { BearingType.Ball, "Ball" },
            { BearingType.Spherical, "Spherical" },
            { BearingType.Tapered, "Tapered" },
            { BearingType.Other, "Other" }
        };

        private static readonly Dictionary<ShaftOrientation, string> _shaftOrientationMap = new Dictionary<ShaftOrientation, string>()
        {
            { ShaftOrientation.Horizontal, "Horizontal" },
            { ShaftOrientation.Vertical, "Vertical" }
        };

        private static readonly Dictionary<GreaseType, string> _greaseTypeMap = new Dictionary<GreaseType, string>()
        {
            { GreaseType.Mineral, "Mineral" },
            { GreaseType.Synthetic, "Synthetic" }
        };

        /// <summary>
        /// Shared by the dust-and-moisture and the shock-load-and-vibration factors, so both keys
        /// use the same four labels.
        /// </summary>
        private static readonly Dictionary<ReductionFactorTypes, string> _reductionFactorTypeMap = new Dictionary<ReductionFactorTypes, string>()
        {
            { ReductionFactorTypes.None, "None" },
            { ReductionFactorTypes.Moderate, "Moderate" },
            { ReductionFactorTypes.Strong, "Strong" },
            { ReductionFactorTypes.VeryStrong, "Very strong" }
        };

        /// <summary>
        /// Used only for the high-load factor; its labels are percentage ranges.
        /// </summary>
        private static readonly Dictionary<ReductionFactorPercentage, string> _reductionFactorPercentageMap = new Dictionary<ReductionFactorPercentage, string>()
        {
            { ReductionFactorPercentage.SmallerThan10, "< 10%" },
            { ReductionFactorPercentage.Between10And15, "10-15%" },
            { ReductionFactorPercentage.Between15And25, "15-25%" },
            { ReductionFactorPercentage.Between25And35, "25-35%" },
            { ReductionFactorPercentage.GreaterThan35, "> 35%" }
        };

        private static readonly Dictionary<ReductionFactorTemperature, string> _reductionFactorTemperatureMap = new Dictionary<ReductionFactorTemperature, string>()
        {
            { ReductionFactorTemperature.SmallerThan75, "75 °C" },
            { ReductionFactorTemperature.Between75And85, "75-85 °C" },
            { ReductionFactorTemperature.Between85And110, "85-110 °C" },
            { ReductionFactorTemperature.GreaterThan110, ">110 °C" }
        };

        /// <summary>
        /// Used by the forward Map, the reverse Map and the calculator request alike. None has its
        /// own label rather than being left out. Dictionary order has no effect on lookups, so the
        /// entries need not follow cartridge size.
        /// </summary>
        private static readonly Dictionary<SALTCartridgeSize, string> _cartridgeCapacityMap = new Dictionary<SALTCartridgeSize, string>()
        {
            { SALTCartridgeSize.None, "no LC" },
            { SALTCartridgeSize.LC500, "LC500" },
            { SALTCartridgeSize.LC750, "LC750" },
            { SALTCartridgeSize.LC1000, "LC1000" },
            { SALTCartridgeSize.LC1500, "LC1500" },
            { SALTCartridgeSize.LC2000, "LC2000" },
            { SALTCartridgeSize.LC60, "LC60" },
            { SALTCartridgeSize.LC120, "LC120" },
            { SALTCartridgeSize.LC250, "LC250" },
        };

        private static readonly Dictionary<OperatingTimePerDay, string> _operatingHoursMap = new Dictionary<OperatingTimePerDay, string>()
        {
            { OperatingTimePerDay.Hours8, "8 hours" },
            { OperatingTimePerDay.Hours12, "12 hours" },
            { OperatingTimePerDay.Hours16, "16 hours" },
            { OperatingTimePerDay.Hours24, "24 hours" }
        };

        private static readonly Dictionary<WorkingDaysPerWeek, string> _workingDaysMap = new Dictionary<WorkingDaysPerWeek, string>()
        {
            { WorkingDaysPerWeek.One, "1 day" },
            { WorkingDaysPerWeek.Two, "2 days" },
            { WorkingDaysPerWeek.Three, "3 days" },
            { WorkingDaysPerWeek.Four, "4 days" },
            { WorkingDaysPerWeek.Five, "5 days" },
            { WorkingDaysPerWeek.Six, "6 days" },
            { WorkingDaysPerWeek.Seven, "7 days" }
        };

        /// <summary>
        /// Supplies the unit for the discharge period read in the reverse Map; only Days triggers
        /// the 7-day floor there.
        /// </summary>
        private static readonly Dictionary<SALTLubricationRecurrence, string> _bearingDischargePeriodMap = new Dictionary<SALTLubricationRecurrence, string>()
        {
            { SALTLubricationRecurrence.Days, "days" },
            { SALTLubricationRecurrence.Weeks, "weeks" },
            { SALTLubricationRecurrence.Months, "months" }
        };
    }
}
