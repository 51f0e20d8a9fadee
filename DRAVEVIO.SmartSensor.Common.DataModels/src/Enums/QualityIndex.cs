namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    /// <summary>
    /// No zero member, so a default value is none of OK, OutOfRange or CannotBeDetermined.
    /// </summary>
    public enum QualityIndex : int
    {
        /// <summary>
        /// The parameter is within measured ranges
        /// </summary>
        OK = 1,
        //e.g. the laser is blocked and cannot measure speed -> RPM is null/0

        /// <summary>
        /// The parameter is out of measured ranges
        /// </summary>
        OutOfRange = 2,
        //e.g. shaft speed is very low an cannot be calculated or RPM exceeds max valid speedrange

        /// <summary>
        /// The parameter is valid but its quality has not been determined
        /// </summary>
        CannotBeDetermined = 3     //the value is valid, maybe calculated but does not appear to be in measured range (OK/OutOfRange)
    }
}
