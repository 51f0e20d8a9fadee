namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    /// <summary>
    /// Represents the request model for add an asset label.
    /// </summary>
    public class AssetLabelAddRequest
    {
        /// <summary>
        /// Gets or sets the label value.
        /// </summary>
        /// <value>
        /// The label value.
        /// </value>
        public string LabelValue { get; set; }
    }
}
