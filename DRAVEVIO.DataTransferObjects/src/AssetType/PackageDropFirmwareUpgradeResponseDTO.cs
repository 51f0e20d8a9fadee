/*
 * Extends a sensor type and firmware version pair with a list of compatible pairs.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.AssetType
{
    public class PackageDropFirmwareUpgradeResponseDTO : PackageDropFirmwareResponseDTO
    {
        public IList<PackageDropFirmwareResponseDTO> compatibilityList { get; set; }
    }
}
