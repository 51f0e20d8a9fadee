/*
 * Maps mounting-related enum types and enum member names to strings. One lookup turns three enum
 * types into their property-type names. The other turns the text a member's ToString() gives into
 * a short image name. The two lookups are independent, and neither has a fallback: a missing key
 * throws.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class AssetMountingUtils
    {
        /// <summary>
        /// Each value is the key type's own name, so typeof(TerminalBoxPosition) gives
        /// "TerminalBoxPosition".
        /// </summary>
        private static readonly Dictionary<Type, string> _dataTypeToPropertyTypeMap = new Dictionary<Type, string>
        {
            {typeof(AssetMountingType), nameof(AssetMountingType)},
            {typeof(TerminalBoxPosition), nameof(TerminalBoxPosition)},
            {typeof(SensorMountingOrientation), nameof(SensorMountingOrientation)},
        };

        /// <summary>
        /// Members of all three enums share one dictionary, so their names must stay distinct
        /// across the enums. A repeated name makes the collection initializer throw when the type
        /// initializes.
        /// </summary>
        private static readonly Dictionary<string, string> _mountingImageDictionary = new Dictionary<string, string>
        {
            { AssetMountingType.FootMount.ToString(), "foot"},
            { AssetMountingType.FlangeMount.ToString(), "flange"},
            { AssetMountingType.FaceMount.ToString(), "face"},
            { AssetMountingType.FootMountFlangeMount.ToString(), "flangefoot"},
            { AssetMountingType.FootMountFaceMount.ToString(), "facefoot"},

            { TerminalBoxPosition.Top.ToString(), "top"},
            { TerminalBoxPosition.Bottom.ToString(), "bottom"},
            { TerminalBoxPosition.Left.ToString(), "left"},
            { TerminalBoxPosition.Right.ToString(), "right"},


            { SensorMountingOrientation.Portrait.ToString(), "portrait"},
            { SensorMountingOrientation.Landscape.ToString(), "landscape"},
        };

        /// <summary>
        /// For example, GetMountingPropertyType&lt;SensorMountingOrientation&gt;() returns
        /// "SensorMountingOrientation".
        /// </summary>
        public static string GetMountingPropertyType<T>()
            where T: struct
            => GetMountingPropertyType(typeof(T));

        public static string GetMountingPropertyType(Type type)
        {
            // A null type or any type outside the map, such as typeof(int), ends in
            // NotSupportedException.
            if (type != null && _dataTypeToPropertyTypeMap.ContainsKey(type))
                return _dataTypeToPropertyTypeMap[type];
            throw new NotSupportedException();
        }

        public static string GetMountingImageName(string mountingPopertyValue)
        {
            // An unknown value throws KeyNotFoundException and null throws ArgumentNullException.
            // Matching is case-sensitive, so "FootMount" maps to "foot" but "footmount" fails.
            return _mountingImageDictionary[mountingPopertyValue];
        }
    }
}
