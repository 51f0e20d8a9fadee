/*
 * Organization fields shared by the request and response DTOs. They hold a name capped at 50
 * characters by validation, private and managed-request flags, and nullable sandbox and trust
 * settings.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Organization
{
    public abstract class OrganizationBaseDTO : BaseDTO
    {
        [MaxLength(50)]
        public string organizationName { get; set; }
        public bool isPrivateOrganization { get; set; }
        public bool? isSandbox { get; set; }
        public DateTime? sandboxStartDate { get; set; }
        public bool isManagedUserRequestAllowed { get; set; }
        public bool? isTrustedOrganization { get; set; }
        public bool? isTrustedVisible { get; set; }
    }
}
