/*
 * Attribute with one read-only IsGen1 flag, set once through its constructor.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public class IsGen1Attribute : System.Attribute
    {
        public bool IsGen1 { get; }

        public IsGen1Attribute(bool isGen1)
        {
            this.IsGen1 = isGen1;
        }
    }
}
