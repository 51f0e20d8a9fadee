/*
 * Creates a plant within an organization given by id, with a name, PIN, optional industry type,
 * country, city, address, location, unique id and site identifier.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class PlantAddRequest
    {
        public string PlantName { get; set; }

        public string PinNumber { get; set; }

        public int? IndustryTypeID { get; set; }

        public string Country { get; set; }

        public string CountryCode { get; set; }

        public string City { get; set; }

        public string Address { get; set; }

        /// <summary>
        /// Latitude and longitude are kept as text, as in EditAssetRequest.
        /// </summary>
        public string LocationLatitude { get; set; }

        public string LocationLongitude { get; set; }

        public string UniqueID { get; set; }

        public int OrganizationID { get; set; }

        public string SiteIdentifier { get; set; }
    }
}
