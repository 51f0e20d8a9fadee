/*
 * Manufacturer entry pairing a numeric id with its name.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
	public class Manufacturer
	{
		public int ManufacturerID { get; set; }
		public string ManufacturerName { get; set; }
	}
}
