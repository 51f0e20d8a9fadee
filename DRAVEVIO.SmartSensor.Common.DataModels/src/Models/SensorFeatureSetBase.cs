/*
 * A list of keyed sensor feature values with typed access for subclasses: Get finds the first
 * feature with a key and casts its value, and Set adds or updates that feature with a UTC
 * timestamp and raises IsModifiedFlag.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Models
{
    public class SensorFeatureSetBase : List<SensorFeatureValueRequest>
    {
        public SensorFeatureSetBase() { }

        public SensorFeatureSetBase(IEnumerable<SensorFeatureValueRequest> collection)
            : base(collection) { }

        /// <summary>
        /// Set turns this on; nothing here turns it off.
        /// </summary>
        public bool IsModifiedFlag
        {
            get;
            set;
        }

        private SensorFeatureValueRequest GetFeature(string featureKey)
        {
            return Find(p => p.FeatureKey == featureKey);


        }

        /// <summary>
        /// No conversion happens: a boxed long 5 read as int gives 0, as does a missing feature or
        /// a null value.
        /// </summary>
        protected T Get<T>(string featureKey)
        {
            var feature = GetFeature(featureKey);
            return feature?.FeatureValue is T value ? value : default;
        }

        protected void Set(string featureKey, object featureValue)
        {
            var feature = GetFeature(featureKey);

            if (feature == null)
            {
                Add(new SensorFeatureValueRequest()
                {
                    FeatureKey = featureKey,
                    FeatureValue = featureValue,
                    TimeStamp = DateTime.UtcNow
                });
                IsModifiedFlag = true;
            }
            else
            {
                // Boxed values are compared with Equals, so int 5 against double 5.0 counts as a
                // change and a stored null always does; an equal value leaves the timestamp and
                // flag untouched.
                if (Get<object>(featureKey)?.Equals(featureValue) != true)
                {
                    feature.FeatureValue = featureValue;
                    feature.TimeStamp = DateTime.UtcNow;
                    IsModifiedFlag = true;
                }
            }
        }
    }
}
