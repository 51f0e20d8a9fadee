/*
 * Organization membership entry whose equality and hash depend only on the organization id.
 */
using System;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class UserOrganizationResponse
    {
        public int? OrganizationID { get; set; }

        public bool IsPrivateOrgarnization { get; set; }

        public string OrganizationName { get; set; }

        public DateTime? JoinedOn { get; set; }

        public override bool Equals(object obj)
        {
            // Equal only when the other object is this type and both ids are non-null and equal; a
            // null id makes even the same instance unequal to itself.
            return (obj as UserOrganizationResponse)?.OrganizationID?.Equals(this.OrganizationID) ?? false;
        }

        public override int GetHashCode()
        {
            // A null id hashes like 0, so it lands in the same bucket as id 0.
            return OrganizationID.GetValueOrDefault().GetHashCode();
        }
    }
    
}
