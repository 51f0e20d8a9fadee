/*
 * A country given by numeric ID, name and code string.
 */
namespace DRAVEVIO.DataTransferObjects.Plant
{
    public class CountryDTO : BaseDTO
    {
        public int countryID { get; set; }
        public string countryName { get; set; }
        public string countryCode { get; set; }
    }
}
