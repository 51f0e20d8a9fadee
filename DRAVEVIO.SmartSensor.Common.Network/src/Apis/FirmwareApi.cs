/*
 * Lists the details of every firmware release. Each entry's nested sensor type is flattened to its
 * id, which then maps to the model's SensorType.
 */
using System.Collections.Generic;
using System.Threading;
using AutoMapper;
using DRAVEVIO.DataTransferObjects.Firmware;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Service.Apis;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    public class FirmwareApi : BaseApi<IFirmwareApi>
    {
        /// <summary>
        /// The cancellation token is passed straight to the service call.
        /// </summary>
        public static IApiCall<List<FirmwareDetailsResponse>> GetAllFirmwareDetails(CancellationToken cancellationToken) =>
            CreateApiCall(async () => Map<List<FirmwareDetailsResponse>>(await Api.GetAllFirmwareDetailsAsync(cancellationToken)));

        protected override Profile ProvideMapProfile() => new FirmwareApiProfile();
    }

    internal class FirmwareApiProfile : Profile
    {
        public FirmwareApiProfile()
        {
            // Only the id of the nested sensor type is kept; AutoMapper converts it to the
            // destination SensorType's type through the maps it holds.
            CreateMap<FirmwareDetailsExtendedResponseDTO, FirmwareDetailsResponse>()
                .ForMember(d => d.SensorType, o => o.MapFrom(s => s.sensorType.sensorTypeID));
        }
    }
}
