namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    /// <summary>
    /// Different types of pictures that can be linked to an asset
    /// </summary>
    public enum AssetPictureType
    {
        /// <summary>
        /// Later members have no explicit values, so they count on from zero (AssetImage is 1,
        /// NameplateImage 2, Attachment 3); inserting a member shifts every value after it.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// A picture of the physical Asset
        /// </summary>
        AssetImage,

        /// <summary>
        /// A picture of the Asset's nameplate
        /// </summary>
        NameplateImage,

        /// <summary>
        /// A generic attachment that can be uploaded
        /// </summary>
        Attachment
    }
}
