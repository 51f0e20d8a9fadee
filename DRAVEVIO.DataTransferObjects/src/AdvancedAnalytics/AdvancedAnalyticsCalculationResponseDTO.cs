/*
 * Carries one calculation result: the function it belongs to, a timestamp, and an untyped value
 * the caller must cast.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System;

namespace DRAVEVIO.DataTransferObjects.AdvancedAnalytics
{
    public class AdvancedAnalyticsCalculationResponseDTO : BaseDTO
    {
        public AdvancedAnalyticsFunction function { get; set; }
        public DateTime timestamp { get; set; }
        public object value { get; set; }
    }
}
