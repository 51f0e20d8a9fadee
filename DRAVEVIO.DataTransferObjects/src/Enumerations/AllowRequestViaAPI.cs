/*
 * Attribute carrying one read-only flag, IsAllowed, which is fixed when the attribute is applied.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public class AllowRequestViaAPI : System.Attribute
    {
        public bool IsAllowed { get; }

        public AllowRequestViaAPI(bool isAllowed)
        {
            this.IsAllowed = isAllowed;
        }
    }
}
