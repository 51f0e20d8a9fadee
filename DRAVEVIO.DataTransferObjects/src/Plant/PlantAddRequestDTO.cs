/*
 * Request that creates a plant: its name and PIN number, an optional industry type ID, country and
 * country code, city and address, latitude and longitude as strings, a unique ID, an organization
 * ID and a site identifier.
 */
namespace DRAVEVIO.DataTransferObjects.Plant
{
    public class PlantAddRequestDTO : BaseDTO
    {
        public string plantName { get; set; }
        public string pinNumber { get; set; }
        public int? industryTypeID { get; set; }
        public string country { get; set; }
        public string countryCode { get; set; }
        public string city { get; set; }
        public string address { get; set; }
        public string locationLatitude { get; set; }
        public string locationLongitude { get; set; }
        public string uniqueID { get; set; }
        public int organizationID { get; set; }
        public string siteIdentifier { get; set; }
    }
}
