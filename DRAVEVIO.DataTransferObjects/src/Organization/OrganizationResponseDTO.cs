/*
 * Organization as returned: ID, nullable creation audit fields, and promotional title and text.
 * The logo appears here as a path, not as image content.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.Organization
{
    public class OrganizationResponseDTO : OrganizationBaseDTO
    {
        public int organizationID { get; set; }
        public DateTime? createdOn { get; set; }
        public int? createdByUserID { get; set; }
        public string createdByUserName { get; set; }
        public string promotionalTitle { get; set; }
        public string promotionalContent { get; set; }
        public string promotionalLogoPath { get; set; }
    }
}
