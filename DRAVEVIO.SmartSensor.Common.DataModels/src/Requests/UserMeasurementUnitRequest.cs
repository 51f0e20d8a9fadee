/*
 * Chooses the user's unit for one measurement unit group, given by a unit standard and a symbol.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class UserMeasurementUnitRequest
    {
        public int MeasurementUnitGroupID { get; set; }

        public MeasurementUnitStandard MeasurementUnitStandard { get; set; }

        public string MeasurementUnitSymbol { get; set; }
    }
}
