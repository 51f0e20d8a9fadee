/*
 * A subscription level with an optional numeric id, a name and a description.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
	public class SubscriptionLevel
	{
		public string Description { get; set; }
		public int? Id { get; set; }
		public string Name { get; set; }
	}
}
