using AutoMapper;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Service.Apis;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    public class NotificationApi : BaseApi<INotificationApi>
    {
        public static IApiCall<bool> DeleteBroadcastNotification(int broadcastMessageId, params int[] userIds) =>
            CreateApiCall(async () =>
            {
                await Api.DeleteUserBroadcastNotificationAsync(broadcastMessageId, userIds);
                return true;
            });

        protected override Profile ProvideMapProfile() => null;
    }
}
