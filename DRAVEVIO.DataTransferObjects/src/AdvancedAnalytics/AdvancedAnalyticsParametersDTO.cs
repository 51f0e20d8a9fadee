/*
 * Holds one set of named, untyped calculation inputs together with the timestamp they apply to.
 */
using System;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.AdvancedAnalytics
{
    public class AdvancedAnalyticsParametersDTO : BaseDTO
    {
        public IDictionary<string, Object> calculationParameters { get; set; }
        public DateTime timestamp { get; set; }
    }
}
