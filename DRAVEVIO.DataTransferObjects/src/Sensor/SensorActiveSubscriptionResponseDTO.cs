/*
 * A sensor's subscription state: basic and trial flags, optional start and end dates, the
 * subscription level, and whether further subscriptions are available.
 */
using DRAVEVIO.DataTransferObjects.Subscription;
using System;

namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class SensorActiveSubscriptionResponseDTO : BaseDTO
    {
        public bool isBasicSubscription { get; set; }
        public bool isTrialSubscription { get; set; }
        public DateTime? startDate { get; set; }
        public DateTime? endDate { get; set; }
        public SubscriptionDTO subscriptionLevel { get; set; }
        public bool hasAvailableSubscriptions { get; set; }
    }
}
