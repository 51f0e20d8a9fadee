using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Enumeration of possible log types supported in general by the web service functions.
    /// Each event log is of a certain well-defined type stored in database.
    /// Values have to correspond to the values in the database.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum EventLogType
    {
        /// <summary>
        /// Used to get all event logs
        /// </summary>
        All = 0,

        /// <summary>
        /// Recommendations are set if faults are detected.
        /// </summary>
        Recommendations = 1,

        /// <summary>
        /// Alarm level crossing due to detected faults.
        /// </summary>
        Alarms = 2,

        /// <summary>
        /// Alert level crossing due to detected faults.
        /// </summary>
        Alerts = 3,

        /// <summary>
        /// Comments can be added by the user - not allowed/relevant in the context of background subscriptions.
        /// </summary>
        Comment = 4,

        /// <summary>
        /// Values 5 to 7 are not used; keep numbers as in the database.
        /// </summary>
        Maintenance = 8,

        /// <summary>
        /// Gatther some diagnostics for knowledge discovery and faulty behavior tracking - e.g. we can see if a sensor measuring is active and connected (or the userphone is the connection for the sensor).
        /// Description is giving detailed information when the error has been detected on sensor side.
        /// </summary>
        Diagnostic = 9
    }
}
