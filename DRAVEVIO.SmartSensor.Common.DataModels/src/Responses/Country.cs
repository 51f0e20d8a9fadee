namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// A country with its id, its name and a two-letter code.
    /// </summary>
    public class Country
    {
        /// <summary>
        /// Unique ID for the country
        /// </summary>
        public int CountryID { get; set; }

        /// <summary>
        /// Country Name
        /// </summary>
        public string CountryName { get; set; }

        /// <summary>
        /// Country(Two letter code)
        /// </summary>
        public string CountryCode { get; set; }
    }
}
