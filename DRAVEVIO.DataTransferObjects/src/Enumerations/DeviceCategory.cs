namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Written as numbers since there is no string converter.
    /// </summary>
    public enum DeviceCategory
    {
        /// <summary>
        /// Deprecreated because Casia is end of life
        /// </summary>
        Cassia = 1,
        Aruba = 2,
        ArubaEdge = 3,
        OnPremise = 4,
        /// <summary>
        /// MachSense R - same like <see cref="Cassia"/> - this is used to categorize devices in database specificly for statistics views and factmeasurements.
        /// </summary>
        MachSenseR = 5
    }
}
