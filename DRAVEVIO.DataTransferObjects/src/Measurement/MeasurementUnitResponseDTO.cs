/*
 * One unit, given by its symbol, its MeasurementUnitStandard and a decimal conversion rate;
 * decimal keeps the rate exact in base ten.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class MeasurementUnitResponseDTO : BaseDTO
    {
        public string measurementUnitSymbol { get; set; }
        public MeasurementUnitStandard measurementUnitStandard { get; set; }
        public decimal measurementUnitConversionRate { get; set; }
    }
}
