using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.EventLog;
using Refit;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    /// <summary>
    /// EventLog API interface according to Refit
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IEventLogApi
    {
        /// <summary>
        /// Gets the List of specified EventType
        /// </summary>
        /// <param name="organizationId"></param>
        /// <param name="eventLogType"></param>
        /// <returns></returns>
        [Get("/EventLog")]
        [Headers("FeatureCode: APP_AssetEventLog")]
        Task<List<EventLogResponseDTO>> GetEventLogsAsync(EventLogType eventLogType, bool? filterClosed, int? organizationId = null, bool groupEvents = true);

        /// <summary>
        /// Gets the List of specified EventType
        /// </summary>
        /// <param name="eventLogType"></param>
        /// <param name="filterClosed"></param>
        /// <param name="assetIDList"></param>
        /// <returns></returns>
        [Post("/EventLog/List")]
        [Headers("FeatureCode: APP_AssetEventLog")]
        Task<List<EventLogResponseDTO>> GetEventLogsByAssetIdAsync(EventLogType eventLogType, bool? filterClosed, [Body] IList<int> assetIDList, bool groupEvents = true);

        /// <summary>
        /// Add Comments to Event Log
        /// </summary>
        /// <param name="eventLogCommentRequest"></param>
        /// <returns></returns>
        [Post("/EventLog/Comment")]
        [Headers("FeatureCode: APP_AssetEventLog")]
        Task PostCommentAsync([Body]EventLogCommentRequestDTO eventLogCommentRequest);

        /// <summary>
        /// Close the Event Log
        /// </summary>
        /// <param name="closeEventLogRequest"></param>
        /// <returns></returns>
        [Put("/EventLog/Close")]
        [Headers("FeatureCode: APP_AssetEventLog")]
        Task CloseEventLogAsync(EventLogListUpdateRequestDTO closeEventLogRequest);

        /// <summary>
        /// Add Event Log
        /// </summary>
        /// <param name="eventLogAddRequest"></param>
        /// <returns></returns>
        [Post("/EventLog")]
        [Headers("FeatureCode: APP_AssetEventLog")]
        Task<EventLogResponseDTO> AddEventAsync([Body] EventLogAddRequestDTO eventLogAddRequest);


        /// <summary>
        /// Request Support Event Log
        /// </summary>
        /// <param name="eventLogSupportRequest"></param>
        /// <returns></returns>
        [Post("/EventLog/SupportRequest")]
        [Headers("FeatureCode: APP_AssetEventLog")]
        Task<EventLogResponseDTO> RequestSupportAsync([Body] EventLogCommentRequestDTO eventLogSupportRequest);
    }
}
