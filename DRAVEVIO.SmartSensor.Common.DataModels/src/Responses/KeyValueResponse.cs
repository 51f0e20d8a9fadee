using DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Class representing a key value pair
    /// </summary>
    public class KeyValueResponse : ObservableDictionary
    {
        /// <summary>
        /// Get or Set the Key
        /// </summary>
        public string Key
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Get or Set the Value for
        /// </summary>
        public string Value
        {
            get { return Get<string>(); }
            set { Set(value); }
        }
    }
}
