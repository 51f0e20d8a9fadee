/*
 * A measurement unit group with its id, its name and the list of units in it.
 */
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class MeasurementUnitGroupResponse
    {
        public int MeasurementUnitGroupID { get; set; }
        public string MeasurementUnitGroupName { get; set; }

        public IList<MeasurementUnitResponse> MeasurementUnits{ get; set; }
    }
} 
