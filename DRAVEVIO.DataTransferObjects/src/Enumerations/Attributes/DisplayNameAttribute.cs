/*
 * Attaches a display name to an enum field, read by GetDisplayNameAtribute. It is separate from
 * the System.ComponentModel attribute of the same name.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.Enumerations.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public class DisplayNameAttribute : System.Attribute
    {
        public DisplayNameAttribute(string name)
        {
            this.Value = name;
        }

        public string Value { get; set; }
    }

}
