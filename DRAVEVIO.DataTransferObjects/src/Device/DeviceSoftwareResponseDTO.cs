/*
 * Software record as listed: ID, state and the user who last changed it, creation audit fields, a
 * checksum and a gateway count. The last-state fields are nullable, while the creation time and
 * creator ID are not.
 */
using System;
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Device
{
    public class DeviceSoftwareResponseDTO : DeviceSoftwareBaseDTO
    {
        public int softwareID { get; set; }
        public string comment { get; set; }
        public int softwareStateID { get; set; }
        public DateTime? lastStateUpdatedOn { get; set; }
        public DateTime createdOn { get; set; }
        public int createdByUserID { get; set; }
        public string createdByUserName { get; set; }
        public int? lastStateUpdatedByUserID { get; set; }
        public string lastStateUpdatedByUserName { get; set; }
        public int numberOfGateways { get; set; }
        public string checksum { get; set; }
    }
}
