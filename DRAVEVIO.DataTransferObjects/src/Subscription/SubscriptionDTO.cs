/*
 * A subscription level with an optional ID, a name and a description.
 */
namespace DRAVEVIO.DataTransferObjects.Subscription
{
    public class SubscriptionDTO : BaseDTO
    {
        public int? id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
    }
}
