/*
 * Describes a measurement type: id, code, name, decimal precision, its unit group and a sequence
 * number.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
	public class MeasurementType
	{
		public int MeasurementTypeID { get; set; }
		public string MeasurementTypeCode { get; set; }
		public string MeasurementTypeName { get; set; }
		public int MeasurementTypePrecision { get; set; }
		public MeasurementUnitGroup MeasurementUnitGroup { get; set; }
		public int MeasurementTypeSequenceNo { get; set; }
	}
}
