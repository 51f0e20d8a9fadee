/*
 * Reads measurement units and values and posts measurements. Requests are mapped to DTOs and
 * answers back to models. GetMeasurementsValue joins the type ids with commas, so ids 3 and 7 give
 * "3,7" and no ids give an empty string. Its times are sent in the round-trip "o" format: a UTC
 * DateTime ends in Z, a local one carries its offset and an unspecified one has neither, so
 * callers should pass UTC values.
 */
using System;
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
        /// <summary>
        /// The token goes to the service call itself.
        /// </summary>
        public static IApiCall<List<MeasurementUnitGroupResponse>> GetUserMeasurementUnits(CancellationToken cancellationToken) =>
            CreateApiCall(async () => Map<List<MeasurementUnitGroupResponse>>(await Api.GetUserMeasurementUnitsAsync(cancellationToken)));

        /// <summary>
        /// True when sent; false when offline, so the caller keeps the data for later.
        /// </summary>
        public static IApiCall<bool> PostMeasurementData(MeasurementData measurementData) =>
            CreateOfflineApiCall(async () =>
            {
                // Unlike the other posts, this goes through CreateOfflineApiCall, whose offline
                // result is false per the summary above.
                await Api.PostMeasurementDataAsync(Map<MeasurementAddRequestDTO>(measurementData));
                return true;
            });

        /// <summary>
        /// The asset's values of the given measurement types (by id) taken between from and to (UTC).
        /// </summary>
        public static IApiCall<List<MeasurementsResponse>> GetMeasurementsValue(int assetId, IEnumerable<int> measurementTypeIds, DateTime from, DateTime to) =>
            CreateApiCall(async () => Map<List<MeasurementsResponse>>(await Api.GetMeasurementsValueAsync(assetId, string.Join(",", measurementTypeIds), from.ToString("o"), to.ToString("o"))));

        protected override Profile ProvideMapProfile() => new MeasurementApiProfile();
    }

    internal class MeasurementApiProfile : Profile
    {
        public MeasurementApiProfile()
        {
            CreateMap<MeasurementUnitGroupResponseDTO, MeasurementUnitGroupResponse>();
            // MeasurementData is sent out, so it maps from model to DTO.
            CreateMap<MeasurementData, MeasurementAddRequestDTO>();
            // Nested measurement values rely on the value map below for their elements.
            CreateMap<MeasurementsResponseDTO, MeasurementsResponse>();
            CreateMap<MeasurementValueResponseDTO, MeasurementValueResponse>();
        }
    }
}
