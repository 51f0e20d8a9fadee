/*
 * Adds an asset health status to the inherited plant details.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
	public class PlantWithHealthResponse : PlantResponse
	{
		public AssetHealthStatus HealthStatus { get; set; }
	}
}
