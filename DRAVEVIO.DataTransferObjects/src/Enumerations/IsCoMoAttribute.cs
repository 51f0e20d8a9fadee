/*
 * Attribute with one read-only IsCoMo flag set at construction; no AttributeUsage limits where it
 * applies.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public class IsCoMoAttribute : System.Attribute
    {
        public bool IsCoMo { get; }

        public IsCoMoAttribute(bool isCoMo)
        {
            this.IsCoMo = isCoMo;
        }
    }
}
