namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Represents an error message
    /// </summary>
    public class ErrorResponse
    {
        /// <summary>
        /// Get or set the response message
        /// </summary>
        public string Message { set; get; }
    }
}
