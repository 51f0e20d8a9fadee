using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Class representing health status of Measurement(Boundary Health code) or Asset(Overall Asset Health Code)
    /// </summary>
    public class HealthStatus : ObservableDictionary
    {
        /// <summary>
        /// Get or Set the health code
        /// </summary>
        public AssetHealthStatus HealthCode
        {
            // Stored through the dictionary helpers, so a change raises a notification for bound
            // views.
            get { return Get<AssetHealthStatus>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Get or Set the color 
        /// </summary>
        public string HealthColor
        {
            // The color is a plain string and is not checked against HealthCode.
            get { return Get<string>(); }
            set { Set(value); }
        }
    }
}
