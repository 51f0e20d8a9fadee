/*
 * A filter made of one FirmwareDeploymentFilterType and a list of string values that go with that
 * type.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareDeploymentFilterRequestDTO : BaseDTO
    {
        public FirmwareDeploymentFilterType filterType { get; set; }
        public IList<string> filterValues { get; set; }
    }
}
