namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// This enum has no string converter, so it serializes by number; values zero and one must keep
    /// their meaning.
    /// </summary>
    public enum RawDataProcessingType
    {
        /// <summary>
        /// Necessary FFT calculations are performed on raw data sets
        /// </summary>
        FFTGeneration = 0,
        /// <summary>
        /// Raw data shall be converted into PDF report
        /// </summary>
        ReportGeneration = 1,
    }
}
