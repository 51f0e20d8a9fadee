namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Values other than Auto and None are hours per bucket; Daily = 24 means 24 hours.
    /// </summary>
    public enum AggregationType
    {
        /// <summary>
        /// Negative value, kept apart from the real hour counts.
        /// </summary>
        Auto = -1,
        None = 0,
        Hourly = 1,
        ThreeHours = 3, // used for custom aggregate
        SixHours = 6, // used for custom aggregate
        TwelveHours = 12, // used for custom aggregate
        Daily = 24
    }
}
