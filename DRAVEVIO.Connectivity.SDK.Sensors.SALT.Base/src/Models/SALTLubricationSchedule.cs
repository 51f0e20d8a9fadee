/*
 * Pairs a recurrence kind with a one-byte time value, so the value ranges from 0 to 255.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models
{
    public class SALTLubricationSchedule
    {
        public SALTLubricationRecurrence LubricationRecurrence { get; set; }

        public byte TimeValue { get; set; }
    }
}
