/*
 * Extends the standard property-changed arguments with the property's previous value, null on a
 * first assignment through ObservableDictionary.
 */
using System.ComponentModel;

namespace DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers
{
    public class PropertyChangedExtEventArgs : PropertyChangedEventArgs
    {
        public PropertyChangedExtEventArgs(string propertyName, object oldValue) : base(propertyName)
        {
            OldValue = oldValue;
        }

        public object OldValue { get; }
    }
}
