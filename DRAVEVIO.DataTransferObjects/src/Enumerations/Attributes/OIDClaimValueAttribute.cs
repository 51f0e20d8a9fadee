using System;

namespace DRAVEVIO.DataTransferObjects.Enumerations.Attributes
{
    /// <summary>
    /// Read by GetOIDClaimValue, which falls back to the member name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class OIDClaimValueAttribute : System.Attribute
    {
        public OIDClaimValueAttribute(string name)
        {
            this.Value = name;
        }

        public string Value { get; set; }
    }
}
