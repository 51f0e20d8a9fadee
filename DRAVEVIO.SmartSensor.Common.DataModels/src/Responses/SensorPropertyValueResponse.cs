using DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Represents the response for the sensor properties associated values for a Sensor.
    /// </summary>
    public class SensorPropertyValueResponse : ObservableDictionary
    {
        /// <summary>
        /// Gets or sets the property key.
        /// </summary>
        /// <value>
        /// The property key.
        /// </value>
        public string PropertyKey
        {
            // Every property of this class is stored through the base class's Get/Set, so none has
            // its own backing field.
            get { return Get<string>(); }
            set { Set(value); }
        }
        /// <summary>
        /// Gets or sets the name of the property.
        /// </summary>
        /// <value>
        /// The name of the property.
        /// </value>
        public string PropertyName
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        public string PropertyValue
        {
            // The value is kept as a string whatever PropertyDataType says.
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is property visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is property visible; otherwise, <c>false</c>.
        /// </value>
        public bool PropertyIsVisible
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Gets or sets the type of the property data.
        /// </summary>
        /// <value>
        /// The type of the property data.
        /// </value>
        public string PropertyDataType
        {
            // The data type is a free-form string, not an enum, so comparisons against it are by
            // text.
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Gets or sets the property key sequence no.
        /// </summary>
        /// <value>
        /// The property key sequence no.
        /// </value>
        public int PropertyKeySequenceNo
        {
            // A sequence number for this key; nothing in this class sorts by it.
            get { return Get<int>(); }
            set { Set(value); }
        }
    }
}
