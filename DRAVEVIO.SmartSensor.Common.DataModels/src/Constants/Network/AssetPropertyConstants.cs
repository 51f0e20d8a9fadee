/*
 * Names the string keys under which asset properties are identified: motor nameplate and greasing
 * data, bearing and gearbox details, pump nameplate and process data, ECM drive ratings, and SALT
 * bearing, cartridge and grease settings. It also holds data-type keys, property-group names and
 * three predicates that sort keys into a bearing-number set, a SALT bearing set and a SALT
 * cartridge set. Several member names differ from the strings they hold: MotorType holds
 * "ShaftRotationType" and ImpellerType holds "PumpType", so any match depends on the string value,
 * not the member name. Every field is a const, so its value is compiled into each calling
 * assembly, and a changed value reaches those callers only after they are rebuilt. All three
 * predicates compare ordinally and case-sensitively.
 */
using System;
using DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network
{
    /// <summary>
    /// Being static, the class holds no state; each key is an exact string, so a key that differs
    /// only in case or spacing is a different key to the predicates below.
    /// </summary>
    public static class AssetPropertyConstants
    {
        /// <summary>
        /// AssetProperty = Nameplate_Voltage
        /// </summary>
        public const string NameplateVoltage = "Nameplate_Voltage";

        /// <summary>
        /// AssetProperty = Nameplate_Current
        /// </summary>
        public const string NameplateCurrent = "Nameplate_Current";

        /// <summary>
        /// AssetProperty = Nameplate_Speed
        /// </summary>
        public const string NameplateSpeed = "Nameplate_Speed";

        /// <summary>
        /// AssetProperty = Nameplate_PowerFact
        /// </summary>
        public const string NameplatePowerFactor = "Nameplate_PowerFact";

        /// <summary>
        /// AssetProperty = Nameplate_Power
        /// </summary>
        public const string NameplatePower = "Nameplate_Power";
        public const string NameplateLineFrequency = "Nameplate_LineFrequency";
        /// <summary>
        /// The DS and NDS manufacturer keys sit beside the DS and NDS bearing keys, but
        /// IsThisBearingNumberProperty matches only the bearing keys, not these manufacturer keys.
        /// </summary>
        public const string NameplateDsManufacturer = "Nameplate_DS_Manufacturer";
        public const string NameplateNdsManufacturer = "Nameplate_NDS_Manufacturer";

        /// <summary>
        /// AssetProperty = Nameplate_DSBearing
        /// </summary>
        public const string NameplateDsBearing = "Nameplate_DSBearing";

        /// <summary>
        /// AssetProperty = Nameplate_NDSBearing
        /// </summary>
        public const string NameplateNdsBearing = "Nameplate_NDSBearing";

        /// <summary>
        /// AssetProperty = Nameplate_ShaftHeight
        /// </summary>
        public const string NameplateShaftHeight = "Nameplate_ShaftHeight";

        /// <summary>
        /// AssetProperty = MotorClass
        /// </summary>
        public const string MotorStandard = "MotorClass";

        /// <summary>
        /// AssetProperty = MotorType
        /// </summary>
        public const string MotorSupplyType = "MotorType";

        /// <summary>
        /// AssetProperty = ShaftRotationType
        /// </summary>
        public const string MotorType = "ShaftRotationType";

        /// <summary>
        /// AssetProperty = RatedSlip
        /// </summary>
        public const string RatedSlip = "RatedSlip";

        /// <summary>
        /// AssetProperty = MotorLoad
        /// </summary>
        public const string MotorLoad = "MotorLoad";

        /// <summary>
        /// AssetProperty = Greasing_MaxRunningTime
        /// </summary>
        public const string NameplateMaxRunningTime = "Greasing_MaxRunningTime";

        /// <summary>
        /// AssetProperty = Greasing_RatedTemp
        /// </summary>
        public const string NameplateRatedTemp = "Greasing_RatedTemp";

        /// <summary>
        /// AssetProperty = Greasing_Event
        /// </summary>
        public const string GreasingEvent = "Greasing_Event";

        /// <summary>
        /// AssetProperty = CalibratedSpeed
        /// </summary>
        public const string CalibratedSpeed = "CalibratedSpeed";

        /// <summary>
        /// AssetProperty = Greasing_IsBearingSealed
        /// </summary>
        public const string GreasingIsBearingSealedDs = "Greasing_IsBearingSealed";

        /// <summary>
        /// AssetProperty = Greasing_IsBearingSealedNDS
        /// </summary>
        public const string GreasingIsBearingSealedNds = "Greasing_IsBearingSealedNDS";

        /// <summary>
        /// The member name and the key string are spelled differently; the key compares as
        /// "InstalationID" exactly as written, so it must stay unchanged.
        /// </summary>
        public const string ServisInstallationId = "InstalationID";

        /// <summary>
        /// Unlike its neighbours, this constant holds the plain word "Unknown" with no prefix, and
        /// none of the predicates below test for it.
        /// </summary>
        public const string UnknownBearingManufacturer = "Unknown";
        /// <summary>
        /// The Bearing_ and Gearing_ keys follow the same PartNumber and NominalSpeed pattern and
        /// are kept distinct only by their prefixes.
        /// </summary>
        public const string BearingPartNumber = "Bearing_PartNumber";
        public const string BearingNominalSpeed = "Bearing_NominalSpeed";

        public const string GearingPartNumber = "Gearing_PartNumber";
        public const string GearingNominalSpeed = "Gearing_NominalSpeed";

        /// <summary>
        /// Per-stage teeth and ratio keys exist for stages 1 and 2 only; GearboxNoOfStages is a
        /// separate key, and nothing in this class ties its value to how many stage keys are used.
        /// </summary>
        public const string GearboxNoOfStages = "Gearbox_NoOfStages";
        public const string GearboxStage1NoOfTeeth = "Gearbox_Stage1NoOfTeeth";
        public const string GearboxStage1GearRatio = "Gearbox_Stage1GearRatio";
        public const string GearboxStage2NoOfTeeth = "Gearbox_Stage2NoOfTeeth";
        public const string GearboxStage2GearRatio = "Gearbox_Stage2GearRatio";
        public const string GearboxRunningFrequency = "Gearbox_RunningFrequency";
        public const string GearboxTransport = "Gearbox_Transport";
        public const string GearboxRDCycle = "Gearbox_RD_Cycle";
        public const string GearboxInterval = "Gearbox_Interval";
        //PUMP

        public const string ImpellerType = "PumpType";
        /// <summary>
        /// The plain "PumpType" key belongs to ImpellerType on the line above, while PumpType holds
        /// "PumpType_FW55x"; choosing a member by its name alone would pick the other key.
        /// </summary>
        public const string PumpType = "PumpType_FW55x";
        public const string PumpModel = "PumpModel";
        /// <summary>
        /// Pump_ prefixed keys sit beside unprefixed ones further down, such as "NoOfStages" and
        /// "FluidDensity", so a Pump member prefix does not mean the key string carries one.
        /// </summary>
        public const string PumpVoltage = "Pump_Voltage";
        public const string PumpSpeed = "Pump_RotationSpeed";
        public const string PumpFrequency = "Pump_Frequency";
        public const string PumpCurrent = "Pump_Current";

        public const string PumpPower = "Pump_Power";
        public const string PumpNumberOfBlades = "Pump_NoOfBlades";
        public const string PumpRatedFlow = "Pump_RatedFlowQ";
        public const string PumpMaximumPressure = "Pump_MaxPressure";
        public const string PumpMaximumFluidTemperature = "Pump_MaxFluidTemperature";
        public const string PumpHeadPressure = "Pump_HeadPressureH";
        public const string PumpSpeedControl = "Pump_SpeedControl";
        public const string PumpApplication = "PumpApplication";
        public const string PumpAbrasiveSolidContent = "AbrasiveSolidContent";
        /// <summary>
        /// DEBearingNumber, NDEBearingNumber and MiddleBearing count as bearing-number keys in
        /// IsThisBearingNumberProperty; their Manufacturer keys do not.
        /// </summary>
        public const string PumpDEBearingManufacturer = "DEBearingManufacturer";
        public const string PumpDEBearingNumber = "DEBearingNumber";
        public const string PumpFiberContent = "FiberContent";
        public const string PumpFluidDensity = "FluidDensity";
        public const string PumpFluidViscosity = "FluidViscosity";
        public const string PumpGasContent = "GasContent";
        public const string PumpImpellerDiameter = "ImpellerDiameter";
        public const string PumpMiddleBearing = "MiddleBearing";
        public const string PumpMiddleBearingManufacturer = "MiddleBearingManufacturer";
        public const string PumpMotorPumpSpeedReduction = "MotorPumpSpeedReduction";
        public const string PumpNDEBearingManufacturer = "NDEBearingManufacturer";
        public const string PumpNDEBearingNumber = "NDEBearingNumber";
        /// <summary>
        /// PumpNoOfStages holds "NoOfStages", which is a different key from "Gearbox_NoOfStages".
        /// </summary>
        public const string PumpNoOfStages = "NoOfStages";
        public const string PumpFluidType = "Pump_FluidType";
        public const string PumpTorqueAtNoLoad = "PumpTorqueAtNoLoad";
        public const string PumpRatedPumpAbsorbedPower = "RatedPumpAbsorbedPower";
        public const string PumpRatedPumpEfficiency = "RatedPumpEfficiency";
        public const string PumpRatedPumpSpeed = "RatedPumpSpeed";
        public const string PumpSolidAverageDiameter = "SolidAverageDiameter";
        public const string PumpSolidContent = "SolidContent";
        /// <summary>
        /// The trailing percent sign is part of the key string itself.
        /// </summary>
        public const string PumpRatedPumpNPSHr3 = "RatedPumpNPSHr3%";

        //Machseanser-R
        public const string MachineryCategory = "MachineryCategory";
        /// <summary>
        /// These keys share the ECM_ prefix even where members are named Motor..., so
        /// MotorRatedSpeed ("ECM_RatedSpeed") and NameplateSpeed ("Nameplate_Speed") are separate
        /// keys.
        /// </summary>
        public const string PowerUnit = "ECM_PowerUnit";
        public const string PowerRating = "ECM_PowerRating";
        public const string MotorRatedFrequency = "ECM_RatedFrequency";

        public const string MotorRatedVoltage = "ECM_RatedVoltage";
        public const string MotorRatedCurrent = "ECM_RatedCurrent";
        public const string MotorRatedSpeed = "ECM_RatedSpeed";
        public const string Descriptor = "ECM_Descriptor";

        //SALT BEARINGS
        public const string SALTBearingPartNumber = "SALT_bearingPartNumber";
        /// <summary>
        /// IsSALTBearingProperty matches every SALT bearing key here except the two
        /// discharge-period keys.
        /// </summary>
        public const string SALTBearingType = "SALT_bearingType";
        public const string SALTBearingOuterDiam = "SALT_bearingOuterDiameter";
        public const string SALTBearingInnerDiam = "SALT_bearingInnerDiameter";
        public const string SALTBearingWidth = "SALT_bearingWidth";
        public const string SALTBearingNominalSpeed = "SALT_bearingNominalSpeed";
        public const string SALTBearingShaftOrientation = "SALT_bearingShaftOrientation";
        /// <summary>
        /// Neither SALT predicate matches these two discharge-period keys.
        /// </summary>
        public const string SALTBearingDischargePeriodValue = "SALT_bearingDischargePeriodValue";
        public const string SALTBearingDischargePeriodValueType = "SALT_bearingDischargePeriodValueType";

        //SALT CARTRIDGE
        public const string SALTCartridgePartNumber = "SALT_cartridgePartNumber";
        /// <summary>
        /// These cartridge keys, together with the part-number key above and SALTGreaseType, form
        /// exactly the six keys that IsSALTCartridgeProperty matches.
        /// </summary>
        public const string SALTCartridgeCapacity = "SALT_cartridgeCapacity";
        public const string SALTCartridgeBatchNumber = "SALT_cartridgeBatchNumber";
        public const string SALTCartridgeFillLocation = "SALT_cartridgeFillLocation";
        public const string SALTCartridgeFillDate = "SALT_cartridgeFillDate";

        //SALT GREASE
        public const string SALTGreaseType = "SALT_greaseType";
        /// <summary>
        /// Neither SALT predicate matches the two service-life keys. The reduction-factor and
        /// schedule keys after them count as bearing properties, not as cartridge properties.
        /// </summary>
        public const string SALTGreaseServiceLife = "SALT_greaseServiceLife";
        public const string SALTGreaseAdjustedServiceLife = "SALT_adjustedGreaseServiceLife";
        public const string SALTGreaseRedFactDustAndMoisture = "SALT_reductionFactorDustAndMoisture10x";
        public const string SALTGreaseRedFactShockAndVibration = "SALT_reductionFactorShockLoadAndVibration10x";
        public const string SALTGreaseRedFactHighLoad = "SALT_reductionFactorHighLoad10x";
        public const string SALTGreaseRedFactTemperature = "SALT_reductionFactorTemperature10x";
        public const string SALTGreaseScheduleOperatingTimeOfBearingPerDay = "SALT_operatingTimeOfBearingInHoursPerDay";
        public const string SALTGreaseScheduleWorkingDaysTable = "SALT_workingDaysTable";

        /// <summary>
        /// Asset type key: Identifier.
        /// </summary>
        public const string IdentifierTypeKey = "Identifier";

        /// <summary>
        /// Asset type key: Decimal.
        /// </summary>
        public const string DecimalTypeKey = "Decimal";

        /// <summary>
        /// Asset type key: String.
        /// </summary>
        public const string StringTypeKey = "String";

        /// <summary>
        /// Asset type key: Epochtime.
        /// </summary>
        public const string EpochtimeTypeKey = "Epochtime";

        /// <summary>
        /// Asset type key: DateTime.
        /// </summary>
        public const string DateTimeTypeKey = "DateTime";

        /// <summary>
        /// Asset type key: Boolean.
        /// </summary>
        public const string BooleanTypeKey = "Boolean";

        /// <summary>
        /// Group names label sets of properties and share the same string space as the keys above;
        /// none of them equals a property key in this class.
        /// </summary>
        public const string MotorDetailsPropertyGroup = "MotorDetails";
        public const string MotorNameplateDetailsPropertyGroup = "MotorNameplateDetails";
        public const string MotorGreasingDetailsPropertyGroup = "MotorGreasingDetails";
        public const string BearingGreasingDetailsPropertyGroup = "BearingGreasingDetails";
        public const string GearingOilChangeDetailsPropertyGroup = "GearingOilChangeDetails";
        public const string PumpSensorNameplateGroup = "PumpNameplateData";
        public const string PumpAdditionalNameplateGroup = "PumpAdditionalInformation";

        /// <summary>
        /// The SALT group names differ from the SALT_ prefixed property keys, and both SALT
        /// predicates return false for them.
        /// </summary>
        public const string SALTCartridgeInformation = "SALTCartridgeInformation";
        public const string SALTBearingInformation = "SALTBearingInformation";

        /// <summary>
        /// None of the predicates in this class tests these three unprefixed keys.
        /// </summary>
        public const string AssetMountingType = "AssetMountingType";
        public const string TerminalBoxPosition = "TerminalBoxPosition";
        public const string SensorMountingOrientation = "SensorMountingOrientation";

        /// <summary>
        /// Returns true only for five keys that name a bearing number: the motor DS and NDS
        /// nameplate bearings and the pump DE, NDE and middle bearings. It uses ==, so a null
        /// argument yields false instead of throwing. The match is ordinal, so
        /// "Nameplate_DSBearing" gives true but "nameplate_dsbearing" gives false. Manufacturer
        /// keys and SALT bearing part numbers are not included.
        /// </summary>
        public static bool IsThisBearingNumberProperty(string propertyType) =>
            (propertyType == NameplateDsBearing
            || propertyType == NameplateNdsBearing
            || propertyType == PumpDEBearingNumber
            || propertyType == PumpNDEBearingNumber
            || propertyType == PumpMiddleBearing);

        /// <summary>
        /// Returns true for 13 keys: the seven SALT bearing keys from part number through shaft
        /// orientation, the four grease reduction-factor keys and the two operating-schedule keys.
        /// It calls Equals on the argument, so a null propertyType throws NullReferenceException.
        /// The discharge-period keys return false, and no key matched here is also matched by
        /// IsSALTCartridgeProperty.
        /// </summary>
        public static bool IsSALTBearingProperty(string propertyType) =>
            (propertyType.Equals(SALTBearingPartNumber)            ||
             propertyType.Equals(SALTBearingType)                  ||
             propertyType.Equals(SALTBearingOuterDiam)             ||
             propertyType.Equals(SALTBearingInnerDiam)             ||
             propertyType.Equals(SALTBearingWidth)                 ||
             propertyType.Equals(SALTBearingNominalSpeed)          ||
             propertyType.Equals(SALTBearingShaftOrientation)      ||
             propertyType.Equals(SALTGreaseRedFactDustAndMoisture) ||
             propertyType.Equals(SALTGreaseRedFactShockAndVibration) ||
             propertyType.Equals(SALTGreaseRedFactHighLoad) ||
             propertyType.Equals(SALTGreaseRedFactTemperature) ||
             propertyType.Equals(SALTGreaseScheduleOperatingTimeOfBearingPerDay) ||
             propertyType.Equals(SALTGreaseScheduleWorkingDaysTable));

        /// <summary>
        /// Returns true for six keys: the five SALT cartridge keys plus SALTGreaseType. Like
        /// IsSALTBearingProperty, it throws NullReferenceException on null. A key such as
        /// SALT_greaseServiceLife falls outside both SALT sets, so a caller that uses only these
        /// two predicates finds it in neither.
        /// </summary>
        public static bool IsSALTCartridgeProperty(string propertyType) =>
            (propertyType.Equals(SALTCartridgePartNumber) ||
             propertyType.Equals(SALTCartridgeCapacity) ||
             propertyType.Equals(SALTCartridgeBatchNumber) ||
             propertyType.Equals(SALTCartridgeFillLocation) ||
             propertyType.Equals(SALTCartridgeFillDate) ||
             propertyType.Equals(SALTGreaseType));

    }
}
