namespace DRAVEVIO.SmartSensor.Common.DataModels.Contracts
{
    /// <summary>
    /// Model for image files related to the asset.
    /// </summary>
    public interface IAssetImageSet
    {
        /// <summary>
        /// The unique identifier for an image set.
        /// </summary>
        string UniqueID { get; set; }

        /// <summary>
        /// The main asset picture.
        /// </summary>
        object AssetImageSource { get; set; }

        /// <summary>
        /// The asset nameplate picture.
        /// </summary>
        object NameplateImageSource { get; set; }
    }
}
