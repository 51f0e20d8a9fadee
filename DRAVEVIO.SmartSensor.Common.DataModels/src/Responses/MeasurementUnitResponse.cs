/*
 * One measurement unit: its symbol, the standard it belongs to and its conversion rate as a
 * decimal.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class MeasurementUnitResponse
    {
        public string MeasurementUnitSymbol { get; set;}
        public MeasurementUnitStandard MeasurementUnitStandard { get; set; }
        public decimal MeasurementUnitConversionRate { get; set; }
    }
}
