namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    /// <summary>
    /// Values 1 to 3 track QualityFlag, but from NoSpeed on they sit one lower (QualityFlag NoSpeed
    /// is 5, here 4), so map by name, never by cast.
    /// </summary>
    public enum QualityReason : int
    {
        Undefined = 0,

        /// <summary>
        /// Out of measuring range
        /// </summary>
        OutOfRange = 1,

        /// <summary>
        /// Out of operation boundaries = <see cref="Ability.OperatingBoundaries"/>
        /// </summary>
        OutOfOperationBoundaries = 2,

        /// <summary>
        /// Invalid Value
        /// </summary>
        InvalidValue = 3,

        NoSpeed = 4,
        LowSlip = 5,
        NoSlip = 6,
        NoVibration = 7
    }
}
