/*
 * Extension methods that read metadata attributes off enum members. GetAttribute finds the value's
 * member name, locates the matching field by reflection and returns that field's attribute of the
 * requested type. Every other method calls it and maps a missing attribute to a fallback: the
 * enum's ToString for the string lookups, false for the package-drop check, null for the data
 * type, and a null tuple for the quality flags.
 */
using System;
using System.Linq;
using System.Reflection;

namespace DRAVEVIO.DataTransferObjects.Enumerations.Attributes
{
    public static class EnumerationAttributeHelpers
    {
        /// <summary>
        /// Looks up the field by the name Enum.GetName returns, so when two members share one
        /// value, both resolve to that single name's attributes.
        /// </summary>
        public static TAttribute GetAttribute<TAttribute> (this Enum value) where TAttribute : Attribute
        {
            var type = value.GetType();
            var name = Enum.GetName(type, value);

            // Enum.GetName yields null for a value that matches no single member, such as an
            // undefined (E)99 or a combined flags value, so such values get no attribute.
            if (name == null)
            {
                return null;
            }

            // SingleOrDefault returns null when the field lacks the attribute and throws if it
            // finds more than one.
            return type.GetTypeInfo()
                .GetDeclaredField(name)
                .GetCustomAttributes(false)
                .OfType<TAttribute>()
                .SingleOrDefault();
        }

        public static string GetADFSClaimValue(this Enum value)
        {
            var attribute = value.GetAttribute<ADFSClaimValueAttribute>();

            // The fallback is ToString: the member name for a defined value, or the number for an
            // undefined one, e.g. 99 gives "99". The OID, database-code and display-name lookups
            // below behave the same way.
            return attribute?.Value ?? value.ToString();
        }

        public static string GetOIDClaimValue(this Enum value)
        {
            var attribute = value.GetAttribute<OIDClaimValueAttribute>();

            return attribute?.Value ?? value.ToString();
        }

        public static bool IsIncludedInPackageDrop(this Enum value)
        {
            var attribute = value.GetAttribute<AppConfigPropertyAttribute>();

            // A member with no AppConfigPropertyAttribute counts as not included.
            return attribute == null ? false : attribute.IncludeInPackageDrop;
        }

        public static Type GetConfigurationDataType(this Enum value)
        {
            var attribute = value.GetAttribute<AppConfigPropertyAttribute>();

            // Null means no data type was declared for this key.
            return attribute == null ? null : attribute.DataType;
        }

        public static string GetDBMeasurementTypeCode(this Enum value)
        {
            var attribute = value.GetAttribute<DBMeasurementCodeAtribute>();

            return attribute?.Value ?? value.ToString();
        }

        public static string GetDisplayNameAtribute(this Enum value)
        {
            var attribute = value.GetAttribute<DisplayNameAttribute>();

            return attribute?.Value ?? value.ToString();
        }

        public static (QualityIndex qualityIndex, QualityReason qualityReason, bool isComputed)? GetQualityFlagProperties(this Enum value)
        {
            var attribute = value.GetAttribute<QualityPropertiesAttribute>();

            // The cast gives both branches the nullable tuple type, so an unmarked member yields
            // null rather than a default tuple.
            return attribute == null ? ((QualityIndex qualityIndex, QualityReason qualityReason, bool isComputed)?)null : attribute.Value;
        }
    }
}
