namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// An industry type, given by its id and name.
    /// </summary>
    public class IndustryType
    {
        /// <summary>
        /// Unique id of the industry type
        /// </summary>
        public int IndustryTypeID { get; set; }
        /// <summary>
        /// Industry type name
        /// </summary>
        public string IndustryTypeName { get; set; }
    }
}
