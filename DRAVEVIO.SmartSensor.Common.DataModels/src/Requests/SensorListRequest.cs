/*
 * Groups sensor identifiers that all share one sensor type id.
 */
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class SensorListRequest
    {
        public int SensorTypeID { get; set; }

        public List<string> SensorIdentifiers { get; set; }
    }
}
