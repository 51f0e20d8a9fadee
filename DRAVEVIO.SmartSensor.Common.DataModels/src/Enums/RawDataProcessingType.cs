/*
 * Raw data processing kinds: FFT generation (0) or report generation (1).
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum RawDataProcessingType
    {
        FFTGeneration = 0,
        ReportGeneration = 1
    }
}
