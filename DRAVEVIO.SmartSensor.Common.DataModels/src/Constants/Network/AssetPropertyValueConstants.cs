/*
 * Defines the fixed text for asset property value choices: motor and impeller types, pump type,
 * speed control, application and fluid type, yes/no answers, and SALT bearing, grease,
 * reduction-factor, cartridge-capacity, schedule, fill-location and discharge-period options. Each
 * is a const string, so the exact text is the value, including case, spaces, slashes and the
 * degree sign, and a change reaches other assemblies only after they are recompiled. Some members
 * share a value, so comparing against one also matches the other.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network
{
    /// <summary>
    /// Examples for AssetPropertyValues for Attributes in Motor related concepts
    /// </summary>
    public static class AssetPropertyValueConstants
    {
        public const string OverallConditionIndex = "OverallConditionIndex";
        public const string MotorTypeSynchronous = "Synchronous";
        public const string MotorTypeInduction = "Induction";
        public const string ImpellerTypeChannel = "Channel impeller";
        public const string ImpellerTypeVortex = "Vortex impeller";

        //PUMPS
        public const string PumpTypeCentrifugal = "Centrifugal";
        public const string PumpTypeOther = "Other";
        /// <summary>
        /// PumpOthers ("Others") and PumpTypeOther ("Other") differ by one letter, while PumpOthers
        /// and PumpAplicationOther both hold "Others" and compare equal.
        /// </summary>
        public const string PumpOthers = "Others";
        public const string PumpSpeedControlFixed = "Fixed";
        public const string PumpSpeedControlVariable = "Variable";

        public const string PumpAplicationHVAC =  "HVAC";
        public const string PumpAplicationWastewater = "Wastewater / Recycling";
        public const string PumpAplicationChemical = "Chemical / petrochemical";
        public const string PumpAplicationPaper = "Paper / pulp";
        public const string PumpAplicationMetal =  "Metal / chips / paint";
        public const string PumpAplicationSteel =  "Steel / mining";
        public const string PumpAplicationPower =  "Power";
        public const string PumpAplicationFood = "Food";
        public const string PumpAplicationSolar = "Solar";
        public const string PumpAplicationOther = "Others";


        public const string PumpFluidTypeWater = "Water";
        public const string PumpFluidTypeChemicalProduct = "Chemical Product";
        public const string PumpFluidTypePetroleumProduct = "Petroleum Product";


        /// <summary>
        /// The pump yes/no answers are the text "Yes" and "No". bool.Parse rejects both, so they
        /// must be compared as strings.
        /// </summary>
        public const string PumpTrue = "Yes";
        public const string PumpFalse = "No";

        //SALT BEARINGS

        public const string SaltBearingTypeBall = "Ball";
        public const string SaltBearingTypeSpherical = "Spherical";
        public const string SaltBearingTypeTapered = "Tapered";
        /// <summary>
        /// SaltBearingTypeOther holds "Other", the same string as PumpTypeOther.
        /// </summary>
        public const string SaltBearingTypeOther = "Other";

        public const string SaltShaftOrientationHorizontal = "Horizontal";
        public const string SaltShaftOrientationVertical = "Vertical";

        public const string SaltGreaseTypeMineral = "Mineral";
        public const string SaltGreaseTypeSynthetic = "Synthetic";

        //SALT Red Factor
        public const string SaltRedFactorNone = "None";
        public const string SaltRedFactorModerate = "Moderate";
        public const string SaltRedFactorStrong = "Strong";
        public const string SaltRedFactorVeryStrong = "Very strong";

        //SALT Red Factor
        public const string SaltRedFactor10 = "< 10%";
        /// <summary>
        /// Band labels are plain text: "&lt; 10%" and "&gt; 35%" have a space after the sign, but
        /// "&gt;110 °C" below has none, so any match must copy each string exactly.
        /// </summary>
        public const string SaltRedFactor10And15 = "10-15%";
        public const string SaltRedFactor15And25 = "15-25%";
        public const string SaltRedFactor25And35 = "25-35%";
        public const string SaltRedFactor35 = "> 35%";

        //SALT Red Factor
        public const string SaltRedFactorTemp75 = "75 °C";
        public const string SaltRedFactorTemp75And85 = "75-85 °C";
        public const string SaltRedFactorTemp85And110 = "85-110 °C";
        public const string SaltRedFactorTemp110 = ">110 °C";

        //SALT CARTRIDGECAPACITY
        public const string SaltCartridgeCapacityNoLC = "no LC";
        /// <summary>
        /// The declared order is not numeric; LC60, LC120 and LC250 come after LC2000.
        /// </summary>
        public const string SaltCartridgeCapacityLC500 = "LC500";
        public const string SaltCartridgeCapacityLC750 = "LC750";
        public const string SaltCartridgeCapacityLC1000 = "LC1000";
        public const string SaltCartridgeCapacityLC1500 = "LC1500";
        public const string SaltCartridgeCapacityLC2000 = "LC2000";
        public const string SaltCartridgeCapacityLC60 = "LC60";
        public const string SaltCartridgeCapacityLC120 = "LC120";
        public const string SaltCartridgeCapacityLC250 = "LC250";

        //SALT HOURSPERDAY
        public const string SaltHoursPerDay8 = "8 hours";
        /// <summary>
        /// Hours and day counts are text with units, such as "12 hours" and the singular "1 day",
        /// so they must be parsed before any arithmetic.
        /// </summary>
        public const string SaltHoursPerDay12 = "12 hours";
        public const string SaltHoursPerDay16 = "16 hours";
        public const string SaltHoursPerDay24 = "24 hours";

        //SALT WORKINGDAYS
        public const string SaltWorkDayOne = "1 day";
        public const string SaltWorkDayTwo = "2 days";
        public const string SaltWorkDayThree = "3 days";
        public const string SaltWorkDayFour = "4 days";
        public const string SaltWorkDayFive = "5 days";
        public const string SaltWorkDaySix = "6 days";
        public const string SaltWorkDaySeven = "7 days";

        //SALT FILLLOCATION
        public const string SaltCartridgeFillLocationUSA = "USA";
        public const string SaltCartridgeFillLocationGermany = "Germany";
        public const string SaltCartridgeFillLocationAustralia = "Australia";

        //SALT BEARING DISCHARGEPERIODVALUETYPE
        public const string SaltBearingDischargePeriodDays = "days";
        /// <summary>
        /// These unit words are lower-case, unlike the other choices in this class.
        /// </summary>
        public const string SaltBearingDischargePeriodWeeks = "weeks";
        public const string SaltBearingDischargePeriodMonths = "months";
    }
}
