using System;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class SensorFeatureValueRequest
    {
        /// <summary>
        /// The key of the feature
        /// </summary>
        public string FeatureKey { get; set; }

        /// <summary>
        /// The feature value, can be of any type
        /// </summary>
        public object FeatureValue { get; set; }

        /// <summary>
        /// The timestamp when the feature value was read from the sensor
        /// should be set in UTC date-time
        /// </summary>
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// The flag indicating if the feature is visible or not
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// feature name used to display in the client ui 
        /// </summary>
        public string FeatureName { get; set; }

        /// <summary>
        /// value depends on sensor type id
        /// which define order for sensor feature displaying 
        /// </summary>
        public int FeatureKeySequenceNo { get; set; }

        /// <summary>
        /// Equality ignores value, name and visibility: two readings of the same key at the same
        /// TimeStamp are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var feature = obj as SensorFeatureValueRequest;

            if (feature == null)
                return false;

            return
                FeatureKey == feature.FeatureKey &&
                TimeStamp == feature.TimeStamp;
        }

        /// <summary>
        /// Built from the same two fields as Equals, so equal features hash alike; a null key
        /// hashes as 0.
        /// </summary>
        public override int GetHashCode()
        {
            return (FeatureKey?.GetHashCode() ?? 0) ^ TimeStamp.GetHashCode();
        }
    }
}
