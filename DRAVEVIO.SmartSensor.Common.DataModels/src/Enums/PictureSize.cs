namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    /// <summary>
    /// Sizes in which an image can be generated
    /// </summary>
    public enum PictureSize
    {
        /// <summary>
        /// Original Size
        /// </summary>
        FullSize = 1,

        /// <summary>
        /// Reduced Size
        /// </summary>
        ReducedSize,

        /// <summary>
        /// Thumbnail
        /// </summary>
        Thumbnail
    }
}
