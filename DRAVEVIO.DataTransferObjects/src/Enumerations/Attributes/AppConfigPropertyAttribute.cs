/*
 * Marks an enum field with its configuration value type and whether it belongs in a package drop.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.Enumerations.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public class AppConfigPropertyAttribute : System.Attribute
    {
        public Type DataType { get; set; }
        public bool IncludeInPackageDrop { get; set; } 
    }
}
