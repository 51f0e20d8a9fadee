/*
 * Groups a list of readings under one measurement type, together with that type's id, name and
 * decimal precision.
 */
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class MeasurementsResponse
    {
        public int MeasurementTypeID { get; set; }

        public int MeasurementTypePrecision { get; set; }

        public string MeasurementTypeName { get; set; }

        public List<MeasurementValueResponse> Measurements { get; set; }
    }
}
