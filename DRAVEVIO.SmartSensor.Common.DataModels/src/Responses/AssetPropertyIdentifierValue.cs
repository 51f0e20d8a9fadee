namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// A property identifier value, keyed by a nullable Id rather than by the asset.
    /// </summary>
    public class AssetPropertyIdentifierValue
    {
        /// <summary>
        /// Id of the AssetIdentifier
        /// This AssetType Id of the identifier is setted by system.
        /// In the message the AssetIdentifier.AssetID is null, so this Id is used.
        /// </summary>
        public int? Id { get; set; }

        /// <summary>
        /// Value of the identifier
        /// </summary>
        public string Value { get; set; }
    }
}
