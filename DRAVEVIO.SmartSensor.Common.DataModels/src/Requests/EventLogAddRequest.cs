/*
 * Request body for an event log entry: asset id, event type and subtype ids, and description.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class EventLogAddRequest
    {
        public int AssetID { get; set; }
        public int EventTypeID { get; set; }
        public string EventLogDescription { get; set; }
        public int EventLogSubTypeID { get; set; }
    }
}
