/*
 * Plant details: plant, organization and industry type ids and names, country, city and address,
 * coordinates, unique id, pin number and site identifier.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class PlantResponse
    {
        public int PlantID { get; set; }

        public string PlantName { get; set; }

        public int OrganizationID { get; set; }

        public int? IndustryTypeID { get; set; }

        public string IndustryTypeName { get; set; }

        public string Country { get; set; }

        public string CountryCode { get; set; }

        public string City { get; set; }

        public string Address { get; set; }

        /// <summary>
        /// Latitude and longitude are kept as strings, not numbers, so any parsing falls to the
        /// code that reads them.
        /// </summary>
        public string LocationLatitude { get; set; }

        public string LocationLongitude { get; set; }

        public string UniqueID { get; set; }

        public string PinNumber { get; set; }

        public string SiteIdentifier { get; set; }
    }
}
