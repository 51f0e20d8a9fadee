namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    /// <summary>
    /// No zero member, so a default value matches neither standard.
    /// </summary>
    public enum MeasurementUnitStandard
    {
        /// <summary>
        /// using ISO glossary units names as the standard (mm/s RMS, g, v, etc.)
        /// </summary>
        Metric = 1,

        /// <summary>
        /// using Imperial as the standard (in/s, mil, etc.)
        /// </summary>
        Imperial = 2
    }
}
