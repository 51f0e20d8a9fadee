/*
 * Names in the logic layer's Model namespace for asset property keys and values defined in
 * AssetPropertyConstants and AssetPropertyValueConstants. Every member is a const, so its value is
 * compiled into each caller, and a change to the source constant reaches a caller only when that
 * caller is rebuilt.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network;

namespace DRAVEVIO.SmartSensor.Logic.Model
{
    public static class AssetPropertyTypes
    {
        public const string Pump_SpeedControl = AssetPropertyConstants.PumpSpeedControl;
        public const string Pump_RotationSpeed = AssetPropertyConstants.PumpSpeed;
        public const string Pump_NoOfBlades = AssetPropertyConstants.PumpNumberOfBlades;
        public const string DEBearingNumber = AssetPropertyConstants.PumpDEBearingNumber;
        public const string DEBearingManufacturer = AssetPropertyConstants.PumpDEBearingManufacturer;
        public const string NDEBearingNumber = AssetPropertyConstants.PumpNDEBearingNumber;
        public const string NDEBearingManufacturer = AssetPropertyConstants.PumpNDEBearingManufacturer;
        public const string MiddleBearing = AssetPropertyConstants.PumpMiddleBearing;
        public const string MiddleBearingManufacturer = AssetPropertyConstants.PumpMiddleBearingManufacturer;
    }

    /// <summary>
    /// Keys of property groups, not of single properties.
    /// </summary>
    public static class AssetPropertyGroupNames
    {
        public const string PumpNameplateData = AssetPropertyConstants.PumpSensorNameplateGroup;
        public const string PumpAdditionalInformation = AssetPropertyConstants.PumpAdditionalNameplateGroup;
    }

    public static class AssetPropertyGroups
    {
        /// <summary>
        /// Taken from the value constants, so this is a property value to compare against, here one
        /// for pump speed control, not a property key.
        /// </summary>
        public const string Variable = AssetPropertyValueConstants.PumpSpeedControlVariable;
    }

    public static class PumpSensor
    {
        public const string PumpModel = AssetPropertyConstants.PumpModel;
    }
}
