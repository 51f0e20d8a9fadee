/*
 * Attaches an ADFS claim string to an enum field. GetADFSClaimValue reads it back and falls back
 * to the member name.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.Enumerations.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ADFSClaimValueAttribute : System.Attribute
    {
        public ADFSClaimValueAttribute(string name)
        {
            this.Value = name;
        }

        public string Value { get; set; }
    }
}
