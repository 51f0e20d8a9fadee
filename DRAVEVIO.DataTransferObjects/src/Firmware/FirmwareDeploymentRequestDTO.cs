/*
 * Firmware deployment request with an optional deploy date and a required list of filters.
 * Required rejects a null list, but an empty one passes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareDeploymentRequestDTO : BaseDTO
    {
        public DateTime? deployDate { get; set; }
        [Required]
        public IList<FirmwareDeploymentFilterRequestDTO> filterData { get; set; }
    }
}
