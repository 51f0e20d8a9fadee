/*
 * A plain string key paired with a string value.
 */
namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class KeyValueResponseDTO : BaseDTO
    {
        public string key { get; set; }
        public string value { get; set; }
    }
}
