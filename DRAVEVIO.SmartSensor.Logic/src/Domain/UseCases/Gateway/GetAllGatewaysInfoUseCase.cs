/*
 * Fetches all gateways for the organization in the current auth session through the device API.
 * Both ExecuteAsync arguments are ignored, and Stop does nothing.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Gateway
{
    public class GetAllGatewaysInfoUseCase : IUseCase<object, IEnumerable<UserDeviceResponse>, object>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly ISessionStore _sessionStore;

        public GetAllGatewaysInfoUseCase(IApiInvoker apiInvoker, ISessionStore sessionStore)
        {
            _apiInvoker = apiInvoker;
            _sessionStore = sessionStore;
        }

        public async Task<IEnumerable<UserDeviceResponse>> ExecuteAsync(object parameter = null, object callback = null)
        {
            var organizationId = _sessionStore.AuthSession.OrganizationID;
            // With no organization id in the session the result is null rather than an empty
            // collection, so callers must check for null.
            if (!organizationId.HasValue) return null;

            return await _apiInvoker.InvokeAsync(DeviceApi.GetAllGateways(organizationId.Value));
        }

        public void Stop()
        {
        }
    }
}
