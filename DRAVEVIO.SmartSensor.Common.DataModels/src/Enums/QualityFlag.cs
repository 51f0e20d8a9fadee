namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    /// <summary>
    /// Wrong is -1 and there is no zero member, so a default value is neither a fault nor Normal.
    /// </summary>
    public enum QualityFlag : int
    {
        /// <summary>
        /// Bad, unknown reason
        /// </summary>
        Wrong = -1,

        /// <summary>
        /// The value is out of range (positive or negative)
        /// </summary>
        OutOfRange = 1,

        /// <summary>
        /// Out of operation boundaries = <see cref="Ability.OperatingBoundaries"/>
        /// </summary>
        OutOfOperationBoundaries = 2,

        /// <summary>
        /// Unable to calculate because of an unknown/unspecific cause
        /// </summary>
        UnableToCalculate = 3,

        /// <summary>
        /// Value does not make sense
        /// </summary>
        UnableToMeasure_Invalid = 4,

        /// <summary>
        /// Seems is there is not speed
        /// </summary>
        UnableToMeasure_NoSpeed = 5,

        /// <summary>
        /// due to sensor position and/or load -> not worried about it
        /// </summary>
        UnableToCalculate_LowSlip = 6,

        /// <summary>
        /// On ECM Drives, the slip is checked to determine whether the motor is loaded or not
        /// </summary>
        UnableToCalculate_NoSlip = 7,

        /// <summary>
        /// No vibration is there due to sensor position and/on load -> not worried about it
        /// </summary>
        UnableToMeasure_NoVibration = 8,  //No vibration in the sensor, probably not critical therefore it is OK

        /// <summary>
        /// Normal is the highest value, not zero; test for it by name, not by comparing with zero.
        /// </summary>
        Normal = 9     //Normal Operation
    }
}
