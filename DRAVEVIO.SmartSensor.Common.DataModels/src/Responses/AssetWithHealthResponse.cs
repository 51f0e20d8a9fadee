using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    ///     Asset Health Response model
    /// </summary>
    public class AssetWithHealthResponse : AssetResponse
    {
        /// <summary>
        /// Asset Health status
        /// </summary>
        public AssetHealthStatus HealthStatus { set; get; }
    }
}
