namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    /// <summary>
    /// different distance ranges and corresponding use of miniMASSif (iikad04wp)
    /// </summary>
    public enum SensorRange : int
    {
        /// <summary>
        /// Out of sensor Range
        /// </summary>
        OutOfRange = 0,

        /// <summary>
        /// used for close range calibration and measuring (optimization equipment with low pulse generation)
        /// </summary>
        Close,

        /// <summary>
        /// used for medium range calibration and measuring (test equipment with medium pulse generation)
        /// </summary>
        Medium,

        /// <summary>
        /// used for far range measuring (main measurement in NO LOAD trouble shooting, "GET MOTOR RPM", "GET RPM")
        /// </summary>
        Far,

        /// <summary>
        /// Master and Single: the asset's role in speed synchronisation, not a distance.
        /// </summary>
        Master,

        Single
    }
}
