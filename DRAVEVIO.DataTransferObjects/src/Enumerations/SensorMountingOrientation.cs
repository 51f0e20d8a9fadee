namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// This enum has no string converter, so it is exchanged as zero or one.
    /// </summary>
    public enum SensorMountingOrientation
    {
        /// <summary>
        /// Terminal Box top/bottom
        /// </summary>
        Portrait = 0,
        /// <summary>
        /// Terminal Box left/right
        /// </summary>
        Landscape = 1
    }
}
