using System;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class SensorSubscriptionDetailsResponse
    {
        /// <summary>
        /// Threshold for IsExpiring: no end date, or fewer than 30 whole days left, counts as
        /// expiring; 30 days 5 hours gives Days 30, so not expiring.
        /// </summary>
        private const int ExpiringDay = 30;

        public bool IsBasicSubscription { get; set; }

        public bool IsTrialSubscription { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public SubscriptionLevel SubscriptionLevel { get; set; }

        public bool HasAvailableSubscriptions { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance has expiring subscription.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has expiring subscription; otherwise, <c>false</c>.
        /// </value>
        public bool IsExpiring => EndDate == null || ((TimeSpan)(EndDate - DateTime.UtcNow)).Days < ExpiringDay;
    }
}
