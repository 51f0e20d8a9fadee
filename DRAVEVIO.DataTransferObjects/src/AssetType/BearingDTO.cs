/*
 * A bearing number with its ID and the details each manufacturer gives for it.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.AssetType
{
    public class BearingDTO : BaseDTO
    {
        public int bearingID { get; set; }
        public string bearingNo { get; set; }
        public IList<BearingManufacturerDetailsDTO> manufacturers { get; set; }
    }
}
