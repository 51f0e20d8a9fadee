using DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Class representing the Hardware revision information 
    /// </summary>
    public class HardwareRevisionResponse : ObservableDictionary
    {
        /// <summary>
        /// Hardware revision ID
        /// </summary>
        public int HardwareRevisionID { get; set; }

        /// <summary>
        /// Hardware revision name
        /// </summary>
        public string HardwareRevisionName { get; set; }

        /// <summary>
        /// Hardware variance ID
        /// </summary>
        public int HardwareVarianceID { get; set; }

        /// <summary>
        /// Hardware variance name
        /// </summary>
        public string HardwareVarianceName { get; set; }
    }
}
