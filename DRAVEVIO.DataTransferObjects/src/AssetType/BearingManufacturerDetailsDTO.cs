/*
 * Adds a bearing ID, three double values named bsf, bpfi and bpfo, a count and a sealed flag to
 * the manufacturer's ID and name.
 */
namespace DRAVEVIO.DataTransferObjects.AssetType
{
    public class BearingManufacturerDetailsDTO : ManufacturerDTO
    {
        public int bearingID { get; set; }
        public double bsf { get; set; }
        public double bpfi { get; set; }
        public double bpfo { get; set; }
        public double bearingCount { get; set; }
        public bool bearingSealed { get; set; }
    }
}
