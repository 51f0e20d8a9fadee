using System.Collections.Generic;
using System.Threading;
using AutoMapper;
using DRAVEVIO.DataTransferObjects.Measurement;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Service.Apis;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    public class MeasurementApi : BaseApi<IMeasurementApi>
    {
        public static IApiCall<List<MeasurementUnitGroupResponse>> GetUserMeasurementUnits(CancellationToken cancellationToken) =>
            CreateApiCall(async () => Map<List<MeasurementUnitGroupResponse>>(await Api.GetUserMeasurementUnitsAsync(cancellationToken)));

        /// <summary>
        /// True when sent; false when offline, so the caller keeps the data for later.
        /// </summary>
        public static IApiCall<bool> PostMeasurementData(MeasurementData measurementData) =>
            CreateOfflineApiCall(async () =>
            {
                await Api.PostMeasurementDataAsync(Map<MeasurementAddRequestDTO>(measurementData));
                return true;
            });

        protected override Profile ProvideMapProfile() => new MeasurementApiProfile();
    }

    internal class MeasurementApiProfile : Profile
    {
        public MeasurementApiProfile()
        {
            CreateMap<MeasurementUnitGroupResponseDTO, MeasurementUnitGroupResponse>();
            CreateMap<MeasurementData, MeasurementAddRequestDTO>();
        }
    }
}
