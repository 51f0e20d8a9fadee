namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// A lightweight reference to a configuration profile, carrying only its id and name.
    /// </summary>
    public class ConfigurationProfileMetadata
    {
        /// <summary>
        ///     Get or set the unique identifier of the profile
        /// </summary>
        /// <returns></returns>
        public int? ConfigurationProfileId { get; set; }

        /// <summary>
        ///     Get or set the profile name
        /// </summary>
        public string ConfigurationProfileName { get; set; }
    }
}
