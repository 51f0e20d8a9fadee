/*
 * One label on an asset: its ID, its value and when it was assigned.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class AssetLabelResponseDTO : BaseDTO
    {
        public int labelID { get; set; }
        public DateTime labelAssignedOn { get; set; }
        public string labelValue { get; set; }
    }
}
