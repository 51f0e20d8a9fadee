/*
 * One sensor feature value with user id and name, sensor identifier, feature key, name and
 * sequence number, visibility flag, untyped value and timestamp.
 */
using System;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class SensorFeatureValueResponse
    {
        public string UserId { get; set; }

        public string UserName { get; set; }

        public string SensorIdentifier { get; set; }

        public bool IsVisible { get; set; }

        public string FeatureName { get; set; }

        public int FeatureKeySequenceNo { get; set; }

        public string FeatureKey { get; set; }

        public object FeatureValue { get; set; }

        public DateTime TimeStamp { get; set; }
    }
}
