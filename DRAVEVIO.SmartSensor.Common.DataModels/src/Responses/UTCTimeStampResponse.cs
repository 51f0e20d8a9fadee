/*
 * Wraps one date-time value under the name UTC time.
 */
using System;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class UTCTimeStampResponse
    {
        public DateTime UTCTime { get;set; }
    }
}
