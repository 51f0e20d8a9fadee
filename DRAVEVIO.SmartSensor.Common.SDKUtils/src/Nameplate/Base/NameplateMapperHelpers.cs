/*
 * Converts between typed nameplate values and the string-valued AssetPropertyResponse entries that
 * carry them. The CreateProperty overloads turn numbers or table-mapped values into property
 * strings, with null or zero numbers becoming an empty string. The Get*Value methods look up a
 * property by type in NameplateData and parse or reverse-map its string. All lookups share
 * GetPropertyValue, and numbers are formatted with invariant culture so the text does not depend
 * on the machine's locale.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate.Base
{
    public static class NameplateMapperHelpers
    {
        #region Create property

        public static AssetPropertyResponse CreateProperty(string propertyType, string propertyValue)
        {
            return new AssetPropertyResponse
            {
                AssetPropertyType = propertyType,
                AssetPropertyValue = propertyValue
            };
        }

        /// <summary>
        /// The numeric overloads delegate to the private GetStringValue conversions, so 0 and null
        /// both give an empty AssetPropertyValue, while 1.5 gives "1.5" in any culture.
        /// </summary>
        public static AssetPropertyResponse CreateProperty(string propertyType, long? propertyValue)
        {
            return CreateProperty(propertyType, GetStringValue(propertyValue));
        }

        public static AssetPropertyResponse CreateProperty(string propertyType, ulong? propertyValue)
        {
            return CreateProperty(propertyType, GetStringValue(propertyValue));
        }

        public static AssetPropertyResponse CreateProperty(string propertyType, double? propertyValue)
        {
            return CreateProperty(propertyType, GetStringValue(propertyValue));
        }

        public static AssetPropertyResponse CreateProperty<T>(
            string propertyType,
            T propertyValue,
            IDictionary<T, string> mapRules)
        {
            // Values are translated through a lookup table rather than formatted; this is the
            // inverse of GetEnumValue.
            string stringValue = GetStringValue(propertyValue, mapRules);
            return CreateProperty(propertyType, stringValue);
        }

        #endregion

        #region Get response value

        public static float GetFloatValue(string propertyType, NameplateData nameplateData)
        {
            string propertyValue = GetPropertyValue(propertyType, nameplateData);
            return propertyValue.ParseFloat();
        }

        public static byte GetByteValue(string propertyType, NameplateData nameplateData)
        {
            string propertyValue = GetPropertyValue(propertyType, nameplateData);
            return propertyValue.ParseByte();
        }

        public static ushort GetUShortValue(string propertyType, NameplateData nameplateData)
        {
            string propertyValue = GetPropertyValue(propertyType, nameplateData);
            return propertyValue.ParseUShort();
        }

        public static uint GetUIntValue(string propertyType, NameplateData nameplateData)
        {
            string propertyValue = GetPropertyValue(propertyType, nameplateData);
            int value = propertyValue.ParseInt(NumberStyles.Any);
            // The text is parsed as int and then cast; in the default unchecked context a negative
            // text such as -1 becomes 4294967295.
            return (uint)value;
        }

        public static int GetIntValue(string propertyType, NameplateData nameplateData)
        {
            string propertyValue = GetPropertyValue(propertyType, nameplateData);
            return propertyValue.ParseInt(NumberStyles.Any);
        }

        public static string GetStringValue(string propertyType, NameplateData nameplateData)
        {
            string propertyValue = GetPropertyValue(propertyType, nameplateData);
            // A missing property or a null nameplate gives an empty string here, whereas the
            // numeric getters pass null on to their parse extensions.
            return propertyValue ?? string.Empty;
        }

        public static T GetEnumValue<T>(
            string propertyType,
            NameplateData nameplateData,
            IDictionary<T, string> mapRules)
        {
            string strValue = GetPropertyValue(propertyType, nameplateData);
            // Reverse lookup: the first pair whose mapped string equals the stored value supplies
            // the key; with no match FirstOrDefault returns a default pair, so the result is
            // default(T).
            return mapRules.FirstOrDefault(p => p.Value == strValue).Key;
        }

        private static string GetPropertyValue(string propertyType, NameplateData nameplateData)
        {
            // A null nameplate or no entry of that type yields null; when several entries share
            // the type, the first one in sequence order is used.
            return nameplateData?.FirstOrDefault(p => p.AssetPropertyType == propertyType)?.AssetPropertyValue;
        }

        #endregion

        #region Convert to string

        private static string GetStringValue(long? value)
        {
            return value.HasValue && value.Value != 0 ? value.Value.ToString(CultureInfo.InvariantCulture.NumberFormat) : string.Empty;
        }

        private static string GetStringValue(ulong? value)
        {
            // A ulong cannot be negative, so this test excludes only zero, matching the != 0 test
            // of the signed overloads.
            return value.HasValue && value.Value > 0 ? value.Value.ToString(CultureInfo.InvariantCulture.NumberFormat) : string.Empty;
        }

        private static string GetStringValue(double? value)
        {
            return value.HasValue && value.Value != 0 ? value.Value.ToString(CultureInfo.InvariantCulture.NumberFormat) : string.Empty;
        }

        private static string GetStringValue<T>(T value, IDictionary<T, string> mapRules)
        {
	        // When the key is absent, TryGetValue sets result to null, which is returned as the
	        // property value instead of an empty string.
	        mapRules.TryGetValue(value, out var result);
            return result;
        }

        #endregion
    }
}
