using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.Notification;
using Refit;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    /// <summary>
    /// Notification API interface according to Refit
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface INotificationApi
    {
        /// <summary>
        /// Delete user broadcast notification
        /// </summary>
        /// <param name="broadcastMessageID">Broadcast message ID</param>
        /// <param name="userIDs">List of user IDs</param>
        /// <returns></returns>
        [Delete("/Notification/User/Broadcast/{id}")]
        Task DeleteUserBroadcastNotificationAsync([AliasAs("id")]int broadcastMessageID, [Body] int[] userIDs);
    }
}
